/*
 * Routes a configuration to the download or upload handler according to its Operation value.
 */
using System;
using AutoFtp.Model;

namespace AutoFtp.Control
{
    internal class FtpController
    {
        public static void Execute(FtpConfiguration config)
        {
            switch (config.Operation)
            {
                case OperationType.Download: case OperationType.DownloadWithDelete:
                    DownloadController.HandleDownload(config);
                    break;
                case OperationType.Upload: case OperationType.UploadWithDelete: case OperationType.UploadAndArchive:
                    UploadController.HandleUpload(config);
                    break;
                default:
                    // Any operation value outside the five listed, such as an undefined integer
                    // loaded from Config.xml, ends here.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

/*
 * Lists transfer modes; values start at 1, so zero matches none.
 */
namespace AutoFtp.Model
{
    public enum OperationType
    {
        Download = 1,
        DownloadWithDelete = 2,
        Upload = 3,
        UploadWithDelete = 4,
        UploadAndArchive = 5
    }
}

/*
 * Writes a report file embedded in this assembly, under the resource name B1Print.Reports. plus
 * filename, into path, but only when that file does not exist yet. The bytes go to a .tmp file
 * first, which is then moved onto the final name.
 */
using System.Reflection;
using System.IO;

namespace B1Print.Control
{
    public static class MoveEmbeddedController
    {
        public static void MoveEmbeddedReport(string path, string filename)
        {
            if (File.Exists(path + @"\" + filename) == false)
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                string fileLocation = path + Path.DirectorySeparatorChar + filename;
                string fileTempLocation = fileLocation + ".tmp";
                Stream myStream = myAssembly.GetManifestResourceStream("B1Print.Reports." + filename);

                if (File.Exists(fileTempLocation))
                {
                    File.Delete(fileTempLocation);
                }

                FileStream fileStream = File.Create(fileTempLocation);

                // If no resource has that name, the temp file stays empty and is still moved into
                // place, leaving an empty report file.
                if (myStream != null)
                {
                    var data = new byte[myStream.Length];
                    myStream.Read(data, 0, (int)myStream.Length);

                    fileStream.Write(data, 0, (int)myStream.Length);
                }

                fileStream.Close();

                if (File.Exists(fileLocation))
                {
                    File.Delete(fileLocation);
                }

                File.Move(fileTempLocation, fileLocation);


            }
        }
    }
}

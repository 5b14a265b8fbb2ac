using System;
using System.IO;
using System.Linq;
using Elderix.Utilities.FileHandler.Model;

namespace Elderix.Utilities.FileHandler
{
    /// <summary>
    /// Runs a work function on each file of a folder and then leaves, moves or deletes the file
    /// by its result, as the configuration says.
    /// </summary>
    public class Executor
    {
        private readonly FileHandlerConfiguration _configuration;

        public Executor(FileHandlerConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Handles the files of the work folder that match the filter, in name order. An exception
        /// from the work, or from the move or delete after it, becomes an Error entry for that file
        /// and the run goes on with the next one. A missing work folder gives one SourceNotFound
        /// entry.
        /// </summary>
        public FileHandlerResult DoWork(Func<FileHandlerParameters, FileHandlerResultEntry> work)
        {
            var result = new FileHandlerResult();

            if (!Directory.Exists(_configuration.WorkFolder))
            {
                result.FileHandlerResultCollection.Add(new FileHandlerResultEntry(FileHandlerResultStatus.SourceNotFound, "The work folder does not exist", null) { TargetKey = _configuration.WorkFolder });
                return result;
            }

            string filter = string.IsNullOrEmpty(_configuration.Filter) ? "*" : _configuration.Filter;
            foreach (string file in Directory.GetFiles(_configuration.WorkFolder, filter).OrderBy(x => x, StringComparer.Ordinal))
            {
                FileHandlerResultEntry entry;
                if (!File.Exists(file))
                {
                    entry = new FileHandlerResultEntry(FileHandlerResultStatus.SourceNotFound, "The file was removed before it was handled", null);
                }
                else
                {
                    try
                    {
                        entry = work(new FileHandlerParameters(file, file, _configuration.Arguments))
                                ?? new FileHandlerResultEntry(FileHandlerResultStatus.Error, "The work gave no result", null);
                    }
                    catch (Exception e)
                    {
                        entry = new FileHandlerResultEntry(FileHandlerResultStatus.Error, "The file could not be handled", e);
                    }
                    entry = AfterWork(file, entry);
                }

                entry.TargetKey = Path.GetFileName(file);
                result.FileHandlerResultCollection.Add(entry);
            }

            return result;
        }

        private FileHandlerResultEntry AfterWork(string file, FileHandlerResultEntry entry)
        {
            try
            {
                if (entry.FileHandlerResultStatus == FileHandlerResultStatus.Success)
                {
                    if (_configuration.ActionOnSuccess == ActionOnSuccess.Move)
                        MoveToFolder(file, _configuration.SuccessFolder);
                    else if (_configuration.ActionOnSuccess == ActionOnSuccess.Delete)
                        File.Delete(file);
                }
                else if (_configuration.ActionOnError == ActionOnError.Move)
                {
                    MoveToFolder(file, _configuration.ErrorFolder);
                }
                return entry;
            }
            catch (Exception e)
            {
                return new FileHandlerResultEntry(FileHandlerResultStatus.Error, "The file was handled (" + entry.FileHandlerResultStatus + ") but could not be moved or deleted", e);
            }
        }

        /// <summary>Moves the file into the folder (created if missing), replacing a file of the same name there.</summary>
        private static void MoveToFolder(string file, string folder)
        {
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, Path.GetFileName(file));
            if (File.Exists(target))
                File.Delete(target);
            File.Move(file, target);
        }
    }
}

/*
 * Declares the members every stored configuration exposes, and the single configuration kind, FTP.
 */
using System;

namespace AutoFtp.Model
{
    public interface IConfiguration
    {
        int Id { get; set; }
        string Name { get; set; }
        ConfigurationType Type { get; set; }
        bool LogEnabled { get; set; }
    }

    public enum ConfigurationType
    {
        Ftp = 1
    }
}

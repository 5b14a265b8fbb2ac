/*
 * Takes a snapshot of the current user's environment once, in the constructor: user code, highest
 * installed .NET version, OS version, primary monitor resolution, UI language, and the cockpit and
 * super-user flags from UserInformation.CurrentUser. These values go into a single User object.
 * GetAsXElement then writes that object out as a "user" element with one child per field, and
 * writes the two flags as "Y" or "N".
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{        
    public class UserController
    {
        private const string UserRoot = "user";

        private const string UserCode = "userCode";
        private const string DotNetVersionNumber = "dotNetVersionNumber";
        private const string OsVersionNumber = "osVersionNumber";
        private const string CockPit = "cockPit";
        private const string Resolution = "resolution";
        private const string Language = "language";
        private const string SuperUser = "superUser";

        private readonly User _user;

        public UserController()
        {

            // Fallback that is reported when the version lookup throws or returns null.
            var dotNetFrameworkV4Version = "v0.0";
            String dotNetHighestInstalledVersionAsStr;
            try
            {
                // Any exception from this lookup is caught and ignored, so
                // dotNetFrameworkV4Version keeps the fallback value.
                dotNetHighestInstalledVersionAsStr = DotNetFrameworkVersion.GetHighestInstalledVersion();
                if (dotNetHighestInstalledVersionAsStr != null)
                {
                    dotNetFrameworkV4Version = dotNetHighestInstalledVersionAsStr;
                }
            }
            catch(Exception) { }

            var language = "Unknown";
            // The language is read only when the add-on is connected to the UI; otherwise
            // "Unknown" is reported.
            if(QuariFen.Addon.AddonData.ConnectedToUi)
            {
                language = QuariFen.Addon.CurrentRunningLanguage.ToString();                
            }
            
            // Width and height are joined with "x", so a 1920 by 1080 primary monitor gives
            // "1920x1080".
            var resolution = SystemInformation.PrimaryMonitorSize.Width + "x" + SystemInformation.PrimaryMonitorSize.Height;
            
            _user = new User(UserInformation.CurrentUser.Username, dotNetFrameworkV4Version, Environment.OSVersion.Version.ToString(), UserInformation.CurrentUser.HasCockpitEnabled, resolution, language, UserInformation.CurrentUser.IsSuperUser);
        }
  
        /// <summary>
        /// Builds a new element on each call from the values fixed in the constructor; nothing is
        /// read from the environment again.
        /// </summary>
        public XElement GetAsXElement()
        {
            var uer = new XElement(UserRoot);
            uer.Add(new XElement(UserCode, _user.UserCode));
            uer.Add(new XElement(DotNetVersionNumber, _user.DotNetVersionNumber));
            uer.Add(new XElement(OsVersionNumber, _user.OsVersionNumber));
            uer.Add(new XElement(CockPit, _user.CockPit ? "Y" : "N"));
            uer.Add(new XElement(Resolution, _user.Resolution));
            uer.Add(new XElement(Language, _user.Language));
            uer.Add(new XElement(SuperUser, _user.SuperUser ? "Y" : "N"));
            return uer;
        }
    }
}

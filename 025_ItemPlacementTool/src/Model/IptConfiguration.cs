/*
 * Describes one placement configuration as a header record with two lists of child lines, mapped
 * to tables by attributes from the SBO namespace. B1Udo and B1Table bind the class to the UDO and
 * to the header table. Each scalar property is mapped by B1Field to "U_" + a header field
 * constant, and Code is mapped to the plain "Code" column. SystemLines and UdfLines are mapped by
 * B1SubTable to the two line tables, which are linked back through "Code".
 * CreateEmptyConfiguration returns an instance with defaults filled in, for building a new record.
 */
namespace ItemPlacementTool.Model
{
    using System.Collections.Generic;

    using Shared.Model;

    using SBO;

    /// <summary>
    /// The IPT configuration.
    /// </summary>
    [B1Udo(Udo.Ipt)]
    [B1Table("@" + Tables.IptHeader.Uid)]
    public class IptConfiguration : IB1Object
    {
        /// <summary>
        /// Leaves every property at its type default: null strings and lists, zero numbers, false
        /// flags and a RenderMode of 0. Zero is not among the named members Xml (1) and Code (2).
        /// </summary>
        public IptConfiguration()
        {
        }

        /// <summary>
        /// The parameters are assigned one to one, in a different order from the list. The
        /// userSettings parameter goes to the UserSetting property, and both lists are stored as
        /// the references that were passed in.
        /// </summary>
        public IptConfiguration(
            string code,
            string formType,
            string description,
            int width,
            int height,
            bool developmentMode,
            string users,
            UserSetting userSettings,
            List<SystemLine> systemLines,
            List<UdfLine> udfLines,
            string universalFunction,
            bool active,
            bool useDescriptionAsFormTitle,
            RenderMode renderMode,
            string category)
        {
            this.UseDescriptionAsFormTitle = useDescriptionAsFormTitle;
            this.RenderMode = renderMode;
            this.Category = category;
            this.Active = active;
            this.Code = code;
            this.FormType = formType;
            this.Description = description;
            this.Width = width;
            this.Height = height;
            this.DevelopmentMode = developmentMode;
            this.Users = users;
            this.UserSetting = userSettings;
            this.SystemLines = systemLines;
            this.UdfLines = udfLines;
            this.UniversalFunction = universalFunction;
        }

        /// <summary>
        /// Code is the only column without the "U_" prefix, and it is also the column the two sub
        /// tables use to link their rows to this header.
        /// </summary>
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code { get; set; }

        /// <summary>
        /// Height and Width carry DoNotSetIfThisValue = 0, which is the size that
        /// CreateEmptyConfiguration gives them.
        /// </summary>
        [B1Field("U_" + Tables.IptHeader.Fields.Height, DoNotSetIfThisValue = 0)]
        public int Height { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.Width, DoNotSetIfThisValue = 0)]
        public int Width { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.Description)]
        public string Description { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.UniversalFunction)]
        public string UniversalFunction { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.UseDescriptionAsFormTitle)]
        public bool UseDescriptionAsFormTitle { get; set; }

        /// <summary>
        /// Holds a RenderMode enum value, whose named values are Xml = 1 and Code = 2.
        /// </summary>
        [B1Field("U_" + Tables.IptHeader.Fields.RenderMode)]
        public RenderMode RenderMode { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.Category)]
        public string Category { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.Active)]
        public bool Active { get; set; }

        /// <summary>
        /// The property name is singular while its column key is UserSettings. The constructor and
        /// the empty configuration set it to UserSetting.AllUsers.
        /// </summary>
        [B1Field("U_" + Tables.IptHeader.Fields.UserSettings)]
        public UserSetting UserSetting { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.Users)]
        public string Users { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.DevelopmentMode)]
        public bool DevelopmentMode { get; set; }

        [B1Field("U_" + Tables.IptHeader.Fields.FormType)]
        public string FormType { get; set; }

        /// <summary>
        /// Lines are read from and written to the named table, and their rows are matched to this
        /// header by its Code.
        /// </summary>
        [B1SubTable("@" + Tables.IptSystemLinier.Uid, "Code")]
        public List<SystemLine> SystemLines { get; set; }

        [B1SubTable("@" + Tables.IptUdfLinier.Uid, "Code")]
        public List<UdfLine> UdfLines { get; set; }

        /// <summary>
        /// Creates the empty configuration.
        /// </summary>
        public static IptConfiguration CreateEmptyConfiguration()
        {
            // Gives every string an empty value and both lists a new empty instance, so each call
            // returns an independent configuration. The remaining arguments are a size of 0×0,
            // development mode off, all users, active, description not used as form title, and
            // RenderMode.Xml.
            string code = string.Empty;
            string formType = string.Empty;
            string description = string.Empty;
            var systemLines = new List<SystemLine>();
            var udfLines = new List<UdfLine>();
            string universalFunction = string.Empty;
            string category = string.Empty;

            return new IptConfiguration(
                code,
                formType,
                description,
                0,
                0,
                false,
                string.Empty,
                UserSetting.AllUsers,
                systemLines,
                udfLines,
                universalFunction,
                true,
                false,
                RenderMode.Xml,
                category);
        }
    }
}

/*
 * Maps Code, Name and Email to columns of the @BOY_SBO_PARTNER table through the B1Table and
 * B1Field attributes. The parameterless constructor leaves all three null, and the private setters
 * keep other classes from changing them.
 */
namespace SBO.QuariFen.Model
{
    [B1Table("@BOY_SBO_PARTNER")]
    public class PartnerInformation : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_EMAIL")]
        public string Email { get; private set; }

        public PartnerInformation()
        {
        }

        public PartnerInformation(string code, string name, string email)
        {
            Code = code;
            Name = name;
            Email = email;
        }
    }
}

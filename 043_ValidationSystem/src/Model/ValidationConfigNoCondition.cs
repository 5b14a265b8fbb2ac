/*
 * Holds one universal function code, read through ValidationConfig.NoCondition. The empty instance
 * starts with an empty string so the code can be filled in later.
 */
namespace ValidationSystem.Model
{
    public class ValidationConfigNoCondition
    {
        public string UniversalFunction { get; set; }

        public ValidationConfigNoCondition(string universalFunction)
        {
            UniversalFunction = universalFunction;
        }

        public static ValidationConfigNoCondition CreateEmptyInstance()
        {
            var universalFunction = string.Empty;
            return new ValidationConfigNoCondition(universalFunction);
        }
    }
}


namespace SBO.Businesslogic.DocumentsHandler.Model
{
    /// <summary>
    /// Universal document UDF 
    /// </summary>
    public class Udf
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public UdfValue Value { get; set; }
    }
}

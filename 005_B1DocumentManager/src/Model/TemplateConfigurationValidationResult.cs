namespace B1DocumentManager.Model
{
    /// <summary>
    /// Validation result of a template save or removal. It inherits all of its behaviour from
    /// ValidationResultBase.
    /// </summary>
    public class TemplateConfigurationValidationResult : ValidationResultBase
    {
    }
}

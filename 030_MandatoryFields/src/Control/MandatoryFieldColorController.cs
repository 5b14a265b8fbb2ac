/*
 * Paints the controls that a user's configuration marks as mandatory with the configuration's
 * color. AddColorToMandatoryFields looks up the configuration for the form type and the current
 * user. Only when one exists and its color is nonzero does it hand it to AddColorToField, which
 * colors each field in turn. Errors are not rethrown: the message goes to the status bar and the
 * form is unfrozen.
 */
namespace MandatoryFields.Control {
    using System.Linq;
    using MandatoryFields.Model;
    using SBO.Enviroment;
    using SBO.UI;

    public static class MandatoryFieldColorController {

        /// <summary>
        /// Adds the color to mandatory fields.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="formType">Type of the form.</param>
        internal static void AddColorToMandatoryFields(B1Form eventForm, string formType) {
            try {
                MandatoryFieldConfiguration mandatoryFieldConfiguration = ConfigurationController.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);

                // A color of 0 means no marking, so nothing is painted.
                if (mandatoryFieldConfiguration != null && mandatoryFieldConfiguration.MarkWithColor != 0) {
                    AddColorToField(eventForm, mandatoryFieldConfiguration);
                }
            } catch (System.Exception Exception) {
                Notification.StatusbarWarning(Exception.Message);
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Adds the color to field.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="mandatoryFieldConfiguration">The mandatory field configuration.</param>
        private static void AddColorToField(B1Form eventForm, MandatoryFieldConfiguration mandatoryFieldConfiguration) {
            // Fields with an empty item UID are skipped. With a column UID, a grid or matrix gets
            // only that column colored, while any other item type is colored whole. Without a
            // column UID, the whole item is colored.
            foreach (MandatoryFieldConfigurationField configurationField in mandatoryFieldConfiguration.MandatoryFields.Where(line => line.ItemUid != string.Empty)) {
                if (configurationField.ColumnUid != string.Empty) {
                    switch (eventForm.Items[configurationField.ItemUid].Type) {
                    case SAPbouiCOM.BoFormItemTypes.it_GRID:
                        eventForm.Grids[configurationField.ItemUid].Columns[configurationField.ColumnUid].BackColor = mandatoryFieldConfiguration.MarkWithColor;
                        break;
                    case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                        eventForm.Matrixes[configurationField.ItemUid].Columns[configurationField.ColumnUid].BackColor = mandatoryFieldConfiguration.MarkWithColor;
                        break;
                    default:
                        eventForm.Items[configurationField.ItemUid].BackColor = mandatoryFieldConfiguration.MarkWithColor;
                        break;
                    }
                } else {
                    eventForm.Items[configurationField.ItemUid].BackColor = mandatoryFieldConfiguration.MarkWithColor;
                }
            }
        }
    }
}

/*
 * Adds a "New" button to the choose-from-list window (form type "9999") so the user can create the
 * missing target object and not just pick one. ReadyForOpen must be called first: it stores the
 * target form, item, column, row and target type in static fields and arms a one-time flag. The
 * next load event of that form type adds the button and clears the flag. When the button is
 * pressed, the window is cancelled and a universal function or multi button configuration form
 * opens with the stored target details.
 */
namespace FunctionButtons.View
{
  using System;

  using SAPbouiCOM;

  using SBO.QuariFen;
  using SBO.UI;
  using SBO.UI.Events;
  using SBO.UI.FormItems;

  /// <summary>
  /// Class is responsible for adding extra menu 'New' to the ChooseFromList screen, 
  /// to allow for a link from field to target configuration
  /// </summary>
  public class ChooseFromListForm : ModuleFormAdapter
  {
    #region Constants

    /// <summary>
    /// The form type.
    /// </summary>
    public const string FormType = "9999";

    #endregion

    #region Static Fields

    /// <summary>
    /// The _choose from list window about to be shown.
    /// </summary>
    private static bool _chooseFromListWindowAboutToBeShown;

    /// <summary>
    /// The the form uid to add target to.
    /// </summary>
    private static string _addTargetFormUid;

    /// <summary>
    /// The item to add the target to.
    /// </summary>
    private static string _addTargetItemUid;

    /// <summary>
    /// The column to add the target to.
    /// </summary>
    private static string _addTargetColUid;

    /// <summary>
    /// The static target fields are set only by ReadyForOpen and are not cleared after use.
    /// Pressing New again reuses the last stored target.
    /// </summary>
    private static int _addTargetRowIndex;

    private static AddTargetType _addTargetType;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ChooseFromListForm"/> class.
    /// </summary>
    /// <param name="addonData">
    /// The add on data. 
    /// </param>
    public ChooseFromListForm(AddonData addonData)
      : base(addonData)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Handles events for the form
    /// </summary>
    /// <param name="pVal">The para.</param>
    /// <param name="eventForm">The eventForm.</param>
    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
    {
      base.EventItem(pVal, eventForm);
      if (pVal.FormTypeEx == FormType)
      {
        // Clearing the flag before adding the button makes sure the button is added to only one
        // loading window for each ReadyForOpen call.
        if (_chooseFromListWindowAboutToBeShown && pVal.IsFormLoading())
        {
          _chooseFromListWindowAboutToBeShown = false;
          // The button goes to the right of item "2" with a 3-pixel gap, but to its left when
          // Hebrew is running, to follow the right-to-left layout.
          if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
          {
            var menuButton = (B1Button)eventForm.Buttons.Add(Button.New, LRF.Translation.NewWithShortcut);
            menuButton.PlaceRightTo("2", 3);
          }
          else
          {
            var menuButton = (B1Button)eventForm.Buttons.Add(Button.New, LRF.Translation.NewWithShortcut);
            menuButton.PlaceLeftTo("2", 3);
          }

          return;
        }

        // Only the button added above has this uid, so the branch runs only in windows that were
        // prepared by ReadyForOpen.
        if (pVal.IsItemPressed(Button.New))
        {
          ((B1Button)eventForm.Buttons["2"]).Click(); // Cancel form - return to previous
          switch (_addTargetType)
          {
            case AddTargetType.UniversalFunction:
              UniversalFunctions.View.ConfigurationForm.OpenForm(_addTargetFormUid, _addTargetItemUid, _addTargetColUid, _addTargetRowIndex);
              break;
            case AddTargetType.MultiButton:
              MultiButtonForm.OpenForm(_addTargetFormUid, _addTargetItemUid, _addTargetColUid, _addTargetRowIndex);
              break;
            default:
              // Any target type other than the two handled ones throws, after the window has
              // already been cancelled.
              throw new ArgumentOutOfRangeException();
          }
        }
      }
    }

    /// <summary>
    /// Opens a configuration for add target when possible
    /// </summary>
    /// <param name="addTargetFormUid">
    /// The current formuid. 
    /// </param>
    /// <param name="addTargetType">
    /// The type of target were going to add object to
    /// </param>
    /// <param name="addTargetItemUid">
    /// The current form item uid. 
    /// </param>
    /// <param name="addTargetColUid">
    /// The current form item uid column. 
    /// </param>
    /// <param name="addTargetRowIndex">
    /// The add Target Row Index.
    /// </param>
    public static void ReadyForOpen(string addTargetFormUid, AddTargetType addTargetType, string addTargetItemUid, string addTargetColUid, int addTargetRowIndex)
    {
      // All target details are stored before the flag is set, so by the time the window loads, the
      // press handler has a complete target.
      _addTargetType = addTargetType;
      _addTargetFormUid = addTargetFormUid;
      _addTargetItemUid = addTargetItemUid;
      _addTargetColUid = addTargetColUid;
      _addTargetRowIndex = addTargetRowIndex;
      _chooseFromListWindowAboutToBeShown = true;
    }

    #endregion

    private struct Button
    {
      public const string New = "BOY_99_1";
    }
  }
}

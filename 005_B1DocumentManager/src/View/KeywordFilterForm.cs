/*
 * Dialog for entering keyword filter values for one root type; it is opened from the search form
 * and returns the filled values to it. OpenForm loads or designs the form, resizes it to the
 * number of configured keywords, builds one labelled input row per keyword through
 * DynamicKeywordItemController, stores the parent form id and root type in user data sources, and
 * fills rows from values chosen earlier. When OK is pressed, EventItem reads the rows back by
 * index, closes the dialog and passes the non-empty values to SearchForm.UpdateSelectedKeywords.
 * Both sides call KeywordController.GetKeywords(rootType, false), which keeps the row indexes in
 * step.
 */
using System.Collections.Generic;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    public class KeywordFilterForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Form type id used to load and save the form's XML design and to recognise this form's
        /// events.
        /// </summary>
        public const string FormType = "BOY_95_KWF";

        #endregion
        #region Structures

        /// <summary>
        /// Item ids shared by DesignForm, which creates them, and by OpenForm and the OK handler,
        /// which look them up.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_1";
        }

        /// <summary>
        /// The form's state lives in these user data sources, so the OK handler can find the parent
        /// form and root type without static fields.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_2";
            public const string Type = "BOY_3";
        }

        #endregion
        #region Public KeywordFilterForm methods

        public KeywordFilterForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Keyword items get their events before the OK check, so the dynamic rows handle their
            // own interaction on this form.
            DynamicKeywordItemController.HandleEvents(FormType, pVal, eventForm);

            // EventItem may receive events of other forms, so the form type check limits OK
            // handling to this dialog.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.Ok))
            {
                GetDataAndReturnToParentForm(eventForm);
            }
        }


        #endregion
        #region Private KeywordFilterForm methods

        private static void GetDataAndReturnToParentForm(B1Form eventForm)
        {
            // Both values are read before the form is closed below, because they live on this
            // form.
            var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            var rootType = (RootType) eventForm.UserDatasources[Userdatasource.Type].ValueAsInteger;

            var keywordValuesWithIndex = new Dictionary<int, KeyValuePair<string, string>>();

            var keywordConfigurations = KeywordController.GetKeywords(rootType, false);
            // Index i matches the row index passed to DynamicKeywordItemController.Create in
            // OpenForm; rows with an empty value are left out, so the dictionary can have gaps,
            // e.g. keys 0 and 2 only.
            for (var i = 0; i < keywordConfigurations.Count; i++)
            {
                var keywordData = DynamicKeywordItemController.GetDynamicKeywordValue(eventForm, rootType, i);
                if (!string.IsNullOrEmpty(keywordData.Value))
                {
                    keywordValuesWithIndex.Add(i, keywordData);
                }
            }

            eventForm.Close();

            // SearchForm receives B1Form.ActiveForm, not a form looked up by parentFormUid.
            if (B1Form.IsFormOpen(parentFormUid, true))
            {
                SearchForm.UpdateSelectedKeywords(B1Form.ActiveForm, rootType, keywordValuesWithIndex);
            }
        }

        public static void OpenForm(RootType rootType, string parentFormUid, Dictionary<int, KeyValuePair<string, string>> keywordValuesWithIndex)
        {
            var keysList = KeywordController.GetKeywords(rootType, false);

            var form = DesignForm();
            
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // DesignForm sets a height of 230, which leaves room for 10 rows of 15; each
                // missing row takes 15 off. Example: 4 keywords give 150 - 60 = 90, so the form
                // becomes 140 high and both buttons move up by 90. With more than 10 keywords the
                // value is negative and the form grows.
                var heightToRemove = 150 - keysList.Count*15;
                form.Height -= heightToRemove;
                switch (rootType)
                {
                    case RootType.BusinessPartner:
                        form.Title += " (" + SboTranslation.BusinessPartner + ")";
                        break;
                    case RootType.Items:
                        form.Title += " (" + SboTranslation.Item + ")";
                        break;
                }

                var okButton = form.Buttons[Button.Ok];
                okButton.Top -= heightToRemove;
                // The cancel button is found under the id "2".
                var cancelButton = form.Buttons["2"];
                cancelButton.Top -= heightToRemove;

                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
                form.UserDatasources[Userdatasource.Type].ValueAsInteger = (int) rootType;


                // Rows start 5 from the top and sit 15 apart, the same 15 per row used for the
                // height above.
                var top = 5;
                for (var i = 0; i < keysList.Count; i++)
                {
                    var keywordConfiguration = keysList[i];
                    var dynamicKeywordItem = DynamicKeywordItemController.Create(form, i, keywordConfiguration, 0);
 
                    dynamicKeywordItem.StaticText.Top = top;
                    dynamicKeywordItem.StaticText.Left = 5;
                    dynamicKeywordItem.StaticText.Width = 120;

                    // A document keyword needs two controls, a type combo box and the value field,
                    // which share the width that other keywords give to one 150-wide field.
                    if (keywordConfiguration.Type == KeywordType.Document)
                    {
                        dynamicKeywordItem.DocumentTypeCombobox.PlaceRightTo(dynamicKeywordItem.StaticText);
                        dynamicKeywordItem.DocumentTypeCombobox.Width = 74;
                        dynamicKeywordItem.DataItem.PlaceRightTo(dynamicKeywordItem.DocumentTypeCombobox, 1);
                        dynamicKeywordItem.DataItem.Width = 75;
                        if (dynamicKeywordItem.LinkedButton != null)
                        {
                            dynamicKeywordItem.DocumentTypeCombobox.LinkToLinkButton(dynamicKeywordItem.LinkedButton);
                        }
                    }
                    else
                    {
                        dynamicKeywordItem.DataItem.PlaceRightTo(dynamicKeywordItem.StaticText);
                        dynamicKeywordItem.DataItem.Width = 150;
                        if (dynamicKeywordItem.LinkedButton != null)
                        {
                            dynamicKeywordItem.DataItem.LinkToLinkButton(dynamicKeywordItem.LinkedButton);
                        }
                    }

                    dynamicKeywordItem.StaticText.LinkTo(dynamicKeywordItem.DataItem);

                    top += 15;

                    // Pre-fills rows from an earlier choice, keyed by the same row index that the
                    // OK handler produced.
                    if (keywordValuesWithIndex.ContainsKey(i))
                    {
                        var keyValuePair = keywordValuesWithIndex[i];

                        var formItemValueToSet = keyValuePair.Value;
                        var fileName = keywordValuesWithIndex[i].Key;

                        if (keywordConfiguration.Type == KeywordType.Document)
                        {
                            // For document keywords, the pair's key carries the document type
                            // after the first hyphen, e.g. "Doc-X" gives "X"; without a hyphen,
                            // the row is left empty.
                            var backlashIndex = fileName.IndexOf("-");
                            if (backlashIndex != -1 && fileName.Length >= backlashIndex + 1)
                            {
                                var documentType = fileName.Substring(backlashIndex + 1);
                                dynamicKeywordItem.DocumentTypeCombobox.SetDatasourceValue(documentType);
                                dynamicKeywordItem.GetDataItemAsEditText(form).SetDatasourceValue(formItemValueToSet);
                            }
                        }
                        else if (dynamicKeywordItem.DataItem.Type == BoFormItemTypes.it_COMBO_BOX)
                        {
                            // Combo boxes and edit texts need different accessors to set their
                            // data-source values.
                            dynamicKeywordItem.GetDataItemAsComboBox(form).SetDatasourceValue(formItemValueToSet);
                        }
                        else
                        {
                            dynamicKeywordItem.GetDataItemAsEditText(form).SetDatasourceValue(formItemValueToSet);
                        }
                    }
                }
            }
            finally
            {
                // UnFreeze and Update run even when building the rows throws, so the form is not
                // left frozen.
                form.UnFreeze();
                form.Update();
            }
        }

        private static B1Form DesignForm()
        {
            // A design saved earlier is reused; only when none exists is the form built here and
            // saved as XML for later opens.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.KeywordFilter, FormType, BoFormBorderStyle.fbs_Sizable, 320, 230, false);

                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                // Type holds the RootType as its integer value, which the OK handler reads back
                // and casts.
                form.UserDatasources.Add(Userdatasource.Type, BoDataType.dt_LONG_NUMBER, 11);

                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        #endregion
    }
}

/*
 * Decides whether a form can have documents searched and attached, and for those forms reads the
 * values that identify the shown record into a FormData. IsFormThatCanBeSearchedAndAttachedOn is a
 * plain allow-list of form type strings. GetRootTypeAndKeyFromString switches over the same
 * numbered list and, for each form type, picks the edit text that holds the key, the edit text
 * that holds the line key, and a fixed root type code. It also handles the add-on's own
 * BOY_95_SEARCH form. The two switches have to stay in step, because a type accepted by the first
 * but missing from the second falls to the default and yields an empty business partner key.
 */
#region

using System;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Elderix.Extentions.Parsing;
using Elderix.Utilities;

#endregion

namespace B1DocumentManager.Control
{
    public static class FormDataController
    {

        /// <summary>
        /// Returns true only for the exact TypeEx strings listed, and any other value returns
        /// false. Every type listed here has its own case in GetRootTypeAndKeyFromString.
        /// BOY_95_SEARCH, which that method also handles, is not in this list, so it returns false
        /// here.
        /// </summary>
        public static bool IsFormThatCanBeSearchedAndAttachedOn(B1Form eventForm)
        {
            switch (eventForm.TypeEx)
            {
                case "179":
                case "140":
                case "65300":
                case "65308":
                case "133":
                case "60090":
                case "139":
                case "149":
                case "60091":
                case "180":
                case "181":
                case "65301":
                case "65309":
                case "143":
                case "182":
                case "141":
                case "142":
                case "540000988":
                case "60092":
                case "134":
                case "651":
                case "150":
                case "65211":
                case "320":
                case "170":
                case "426":
                case "392":
                case "60100":
                case "60110":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Each numbered case follows one pattern: a root type code, a key read from one edit
        /// text's data source value, the object type looked up from the form type, and a line key
        /// read from another edit text. The cases differ only in the item UIDs they read and in the
        /// root type code. The result never depends on anything but the form's type, mode and field
        /// values.
        /// </summary>
        public static FormData GetRootTypeAndKeyFromString(B1Form eventForm)
        {
            string formTypeEx = eventForm.TypeEx;
            // Resolved once, before the switch, for every form type. The numbered cases pass it on
            // as FormData's type, while the BOY_95_SEARCH and default paths pass null instead.
            string objectType = SBO.ID.ObjectType.GetFromFormType(formTypeEx);

            switch (formTypeEx)
            {
                case "179":
                case "140":
                case "65300":
                case "65308":
                case "133":
                case "60090":
                case "139":
                case "149":
                case "60091":
                case "180":
                case "181":
                case "65301":
                case "65309":
                case "143":
                case "182":
                case "141":
                case "142":
                case "540000988":
                case "60092":
                    {
                        // The code is built as the string "1" and parsed back to the int 1, which
                        // is then cast to RootType. Cases 150 and 65211 use 2 in the same way.
                        string tablenamePrefix = 1.ToStringInvariant();

                        string key = eventForm.EditTexts["4"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        // In any mode other than OK mode the line key is String.Empty, so only a
                        // record shown without pending changes yields a line key. Every numbered
                        // case applies the same check.
                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["8"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "134":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        string key = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "651":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        string key = eventForm.EditTexts["9"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "150":
                    {
                        // Root type code 2; only this case and 65211 use it, and every other
                        // numbered case uses 1.
                        string tablenamePrefix = 2.ToStringInvariant();

                        string key = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "65211":
                    {
                        string tablenamePrefix = 2.ToStringInvariant();

                        string key = eventForm.EditTexts["6"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            // Unlike most cases, the line key here comes from item 18, a different
                            // item from the key in item 6.
                            keyLine = eventForm.EditTexts["18"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "320":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        string key = eventForm.EditTexts["9"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            // The line key is read from item 74, while the key comes from item 9.
                            keyLine = eventForm.EditTexts["74"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "170":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        string key = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["3"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "426":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        string key = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["3"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "392":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        // This case reads no key field, so the key is String.Empty and only the
                        // line key from item 141, read in OK mode, identifies the record.
                        string key = String.Empty;
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["141"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "60100":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        // As with 392, the key is String.Empty, and in OK mode only item 33
                        // supplies a value, as the line key.
                        string key = String.Empty;
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["33"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                case "60110":
                    {
                        string tablenamePrefix = 1.ToStringInvariant();

                        string key = eventForm.EditTexts["14"].GetDataSourceValueAsString();
                        string type = objectType;
                        string keyLine;

                        if (eventForm.Mode != BoFormMode.fm_OK_MODE)
                        {
                            keyLine = String.Empty;
                        }
                        else
                        {
                            keyLine = eventForm.EditTexts["12"].GetDataSourceValueAsString();
                        }

                        return new FormData((RootType)(int.Parse(tablenamePrefix)), key, type, keyLine);
                    }

                // The add-on's own search form does not check the form mode. The first non-empty
                // field wins: BOY_10 gives a business partner key, and otherwise BOY_12 becomes an
                // item key. Type and line key are null on every path of this case.
                case "BOY_95_SEARCH":
                    {
                        string key = eventForm.EditTexts["BOY_10"].GetDataSourceValueAsString();

                        string keyLine = eventForm.EditTexts["BOY_12"].GetDataSourceValueAsString();

                        if (!String.IsNullOrEmpty(key))
                        {
                            return new FormData(RootType.BusinessPartner, key, null, null);
                        }
                        // For example, BOY_10 empty and BOY_12 holding "A100" gives
                        // FormData(RootType.Items, "A100", null, null). If both are filled, BOY_10
                        // wins and BOY_12 is ignored.
                        if (!string.IsNullOrEmpty(keyLine))
                        {
                            return new FormData(RootType.Items, keyLine, null, null);
                        }

                        // With both fields empty, the result is the same as the default case.
                        return new FormData(RootType.BusinessPartner, String.Empty, null, null);
                    }

                // Any form type not handled above ends here with an empty business partner key and
                // null type and line key, rather than an exception.
                default:
                    return new FormData(RootType.BusinessPartner, String.Empty, null, null);

            }
        }
    }
}

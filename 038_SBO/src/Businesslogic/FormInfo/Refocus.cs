/*
 * Moves keyboard focus on a B1 form to an item chosen by the form's TypeEx string and, for most
 * types, by whether the form is in OK mode. Types "134" and "150" focus item "5", or item "7" in
 * OK mode. A long list of other types goes through SetFocusDocuments, which focuses item "4", or
 * item "14" in OK mode. Types "170" and "426" always focus item "5". Any other type is left
 * unchanged.
 */
namespace SBO.Businesslogic.FormInfo
{
    public abstract class Refocus
    {
        static void SetFocusDocuments(UI.B1Form form)
        {
            // Item "4" is looked up before the mode is checked, but it only receives focus when
            // the form is not in OK mode.
            var item = form.Items["4"];
            // In OK mode, focus goes to item "14" and the method returns early, so the item
            // fetched above is not used.
            if (form.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
            {
                form.Items["14"].Focus();
                return;
            }
            item.Focus();
        }

        public static void DoRefocus(UI.B1Form form)
        {
            // Matching is an exact string comparison on TypeEx. A form type that no case lists
            // falls out of the switch with no focus change.
            switch (form.TypeEx)
            {
                // This case and the "150" case repeat the same rule with items "5" and "7" in
                // place of "4" and "14".
                case "134":
                    var item = form.Items["5"];
                    if (form.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        form.Items["7"].Focus();
                        return;
                    }
                    item.Focus();
                    break;
                case "150":
                    var item2 = form.Items["5"];
                    if (form.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        form.Items["7"].Focus();
                        return;
                    }
                    item2.Focus();
                    break;
                // Every case from here through "143" only delegates to SetFocusDocuments, so they
                // all share its item choice.
                case "60091":
                    SetFocusDocuments(form);
                    break;
                case "65300":
                    SetFocusDocuments(form);
                    break;
                case "65308":
                    SetFocusDocuments(form);
                    break;
                case "140":
                    SetFocusDocuments(form);
                    break;
                case "139":
                    SetFocusDocuments(form);
                    break;
                case "180":
                    SetFocusDocuments(form);
                    break;
                case "179":
                    SetFocusDocuments(form);
                    break;
                case "149":
                    SetFocusDocuments(form);
                    break;
                case "133":
                    SetFocusDocuments(form);
                    break;
                case "60090":
                    SetFocusDocuments(form);
                    break;
                case "60092":
                    SetFocusDocuments(form);
                    break;
                case "65309":
                    SetFocusDocuments(form);
                    break;
                case "65301":
                    SetFocusDocuments(form);
                    break;
                case "141":
                    SetFocusDocuments(form);
                    break;
                case "540000988":
                    SetFocusDocuments(form);
                    break;
                case "142":
                    SetFocusDocuments(form);
                    break;
                case "181":
                    SetFocusDocuments(form);
                    break;
                case "182":
                    SetFocusDocuments(form);
                    break;
                case "143":
                    SetFocusDocuments(form);
                    break;
                // Unlike the cases above, this case and "426" ignore the form mode and always
                // focus item "5".
                case "170":
                    form.Items["5"].Focus();
                    break;
                case "426":
                    form.Items["5"].Focus();
                    break;
            }
        }
    }
}

/*
 * Builds, for one form type string, the form's title and a layout hint (width, height and default
 * button) chosen for the running SBO version. The constructor reads the title through B1FormInfo,
 * then switches on SboVersion.Major to pick one of four private table methods. Each table method
 * first asks SBO.ID.FormType whether the type is a purchase or sales document; if so, it applies a
 * shared base size with small per-type height changes, and otherwise it looks the type up in its
 * own switch. All values are set only during construction and are read-only afterwards. A form
 * type that no table lists keeps Width and Height at 0 and DefaultButton at null, and callers must
 * handle those defaults.
 */
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;

namespace SBO.Businesslogic.FormInfo
{
    /// <summary>The type and description of a form.</summary>
    public class TypeAndDescription
    {

        /// <summary>
        /// Holds the title read from B1FormInfo, or string.Empty when creating B1FormInfo or
        /// reading its title threw. It is set once in the constructor and exposed through
        /// Description.
        /// </summary>
        private readonly string _description;
        /// <summary>
        /// Holds the constructor argument exactly as passed, with no check or normalisation. The
        /// same string is also the key used by every version table, so a type that differs only in
        /// spacing or formatting matches no case.
        /// </summary>
        private readonly string _formType;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeAndDescription"/> class.
        /// </summary>
        /// <param name="formType">The form type.</param>
        public TypeAndDescription(string formType)
        {
            // The type is stored before the title lookup, so FormType is correct even when that
            // lookup fails.
            _formType = formType;

            // Any exception from building B1FormInfo or reading Title is caught. Construction then
            // goes on with an empty description, so the size and button lookup below still runs
            // for a form whose title cannot be read.
            try
            {
                var info = new B1FormInfo(formType);
                _description = info.Title;
            }
            catch
            {
                _description = string.Empty;
            }

            // Only the version's major value decides which table fills Width, Height and
            // DefaultButton. The three 2005 and 2007 groups and the three 8.8 values are listed
            // explicitly, and every other major value, including values added to SboVersionMajor
            // later, falls to the default branch. Adding a version therefore changes results only
            // if it gets its own case here.
            switch (SboVersion.Major)
            {
                case SboVersionMajor.Sbo2005ASp1: 
                case SboVersionMajor.Sbo2005B:    
                    TypeAndDescriptionForSbo2005(formType); break;
                case SboVersionMajor.Sbo2007A:   
                case SboVersionMajor.Sbo2007B: 
                case SboVersionMajor.Sbo2007ASp1: 
                    TypeAndDescriptionFor2007(formType); break;
                case SboVersionMajor.Sbo88: 
                case SboVersionMajor.Sbo881:
                case SboVersionMajor.Sbo882:    
                    TypeAndDescriptionFor88(formType); break;
                // The default branch covers every version not named above and uses the largest
                // document base size of the four tables.
                default: TypeAndDescriptionForFuture(formType); break;
            }
        }

        /// <summary>Gets the form type.</summary>
        /// <value>The type.</value>
        public string FormType
        { get { return _formType; } }

        /// <summary>Gets the description.</summary>
        /// <value>The description.</value>
        public string Description
        { get { return _description; } }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width { get; private set; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; private set; }

        /// <summary>
        /// Gets the default button.
        /// </summary>
        /// <value>The default button.</value>
        public string DefaultButton { get; private set; }

        /// <summary>
        /// Table for the 2005 versions. Purchase and sales documents all get 590 by 472 with no
        /// per-type adjustment. Each other entry sets either a size or a DefaultButton, never both,
        /// so the remaining property keeps its default (0 or null).
        /// </summary>
        private void TypeAndDescriptionForSbo2005(string formType)
        {
            // The purchase check runs first, and because || short-circuits, the sales check runs
            // only for types that are not purchase documents. Either one being true routes the
            // form to the shared document size.
            if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
            {
                Width = 590;
                Height = 472;
                // This early return stops document forms from reaching the per-type switch. As a
                // result, a document form never gets a DefaultButton from this method.
                return;
            }

            // A form type with no matching case falls through silently, so Width and Height stay 0
            // and DefaultButton stays null.
            switch (formType)
            {
                case "150": 
                    Width = 675;
                    Height = 452;
                    break;
                case "60100":
                    // DefaultButton is stored as the button's identifier string rather than a
                    // number. For entries that set only the button, Width and Height remain 0.
                    DefaultButton = "2";
                    break;
                case "152": 
                    Width = 650;
                    Height = 355;
                    break;
                case "392": 
                    Width = 825;
                    Height = 425;
                    break;
                case "60110": 
                    DefaultButton = "9";
                    break;
                case "60150": 
                    DefaultButton = "3";
                    break;
                case "60126": 
                    DefaultButton = "52";
                    break;
                case "60101": 
                    DefaultButton = "3";
                    break;
                case "60102": 
                    DefaultButton = "3";
                    break;
                case "60103": 
                    DefaultButton = "3";
                    break;
                case "60104": 
                    DefaultButton = "3";
                    break;

            }
        }

        /// <summary>
        /// Table for the 2007 versions. Document forms start at 580 by 475, and a nested switch
        /// then changes only the height for listed types. Non-document forms use a larger lookup
        /// than the 2005 table. Its last nine entries repeat the 2005 values unchanged.
        /// </summary>
        private void TypeAndDescriptionFor2007(string formType)
        {
            if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
            {
                Width = 580;
                Height = 475;

                // This adjustment runs only for types that already passed the document check, and
                // types not listed here keep the base height. Worked values: "65300" gives 475 −
                // 10 = 465, and "133" gives 475 + 15 = 490. Width stays 580 in every case.
                switch (formType)
                {
                    case "65308":
                    case "65300":
                    case "65309":
                    case "65301": Height -= 10; break;
                    case "133":
                    case "60090":
                    case "179":
                    case "141":
                    case "181": Height += 15; break;
                }                
                return;
            }

            // Each non-document case sets both Width and Height, except the "60100" and
            // "60101"–"60104", "60110", "60126" and "60150" entries, which set only DefaultButton.
            // For those, the size stays 0.
            switch (formType)
            {
                case "60014": 
                    Width = 551;
                    Height = 363;
                    break;
                case "992": 
                    Width = 571;
                    Height = 420;
                    break;
                case "134": 
                    Width = 624;
                    Height = 436;
                    break;
                case "976": 
                    Width = 562;
                    Height = 369;
                    break;
                case "150": 
                    Width = 555;
                    Height = 453;
                    break;
                case "720": 
                    Width = 521;
                    Height = 363;
                    break;
                case "721": 
                    Width = 518;
                    Height = 363;
                    break;
                case "155": 
                    Width = 491;
                    Height = 325;
                    break;
                case "96": 
                    Width = 437;
                    Height = 415;
                    break;
                case "85": 
                    Width = 593;
                    Height = 426;
                    break;
                case "20": 
                    Width = 404;
                    Height = 313;
                    break;
                case "40": 
                    Width = 405;
                    Height = 314;
                    break;
                case "40014": 
                    Width = 411;
                    Height = 347;
                    break;
                case "993": 
                    Width = 395;
                    Height = 350;
                    break;
                case "70001": 
                    Width = 528;
                    Height = 479;
                    break;
                case "640": 
                    Width = 407;
                    Height = 286;
                    break;
                case "668": 
                    Width = 522;
                    Height = 347;
                    break;
                case "958": 
                    Width = 440;
                    Height = 347;
                    break;
                case "940": 
                    Width = 585;
                    Height = 395;
                    break;
                case "170": 
                    Width = 609;
                    Height = 462;
                    break;
                case "426": 
                    Width = 608;
                    Height = 461;
                    break;
                case "504": 
                    Width = 602;
                    Height = 386;
                    break;
                case "606": 
                    Width = 589;
                    Height = 416;
                    break;
                case "612": 
                    Width = 594;
                    Height = 332;
                    break;
                case "614": 
                    Width = 562;
                    Height = 331;
                    break;
                case "850": 
                    Width = 413;
                    Height = 296;
                    break;
                case "385": 
                    Width = 616;
                    Height = 350;
                    break;
                case "841": 
                    Width = 655;
                    Height = 373;
                    break;
                case "10000000": 
                    Width = 508;
                    Height = 176;
                    break;
                case "655": 
                    Width = 578;
                    Height = 349;
                    break;
                case "672": 
                    Width = 566;
                    Height = 344;
                    break;
                case "65211": 
                    Width = 609;
                    Height = 428;
                    break;
                case "65214": 
                    Width = 518;
                    Height = 365;
                    break;
                case "65213": 
                    Width = 518;
                    Height = 364;
                    break;
                // A button-only entry leaves the size at 0, so a caller that applies Width and
                // Height must treat 0 as meaning no size is given.
                case "60100": 
                    DefaultButton = "2";
                    break;
                case "152": 
                    Width = 650;
                    Height = 355;
                    break;
                case "392": 
                    Width = 825;
                    Height = 425;
                    break;
                case "60110": 
                    DefaultButton = "9";
                    break;
                case "60150": 
                    DefaultButton = "3";
                    break;
                case "60126": 
                    DefaultButton = "52";
                    break;
                case "60101": 
                    DefaultButton = "3";
                    break;
                case "60102": 
                    DefaultButton = "3";
                    break;
                case "60103": 
                    DefaultButton = "3";
                    break;
                case "60104": 
                    DefaultButton = "3";
                    break;
            }
        }

        /// <summary>
        /// Table for the 8.8 versions. Document forms start at 600 by 580, and the listed types are
        /// then moved by 15 in either direction. Worked values: "133" gives 580 + 15 = 595, and
        /// "65300" gives 580 − 15 = 565.
        /// </summary>
        private void TypeAndDescriptionFor88(string formType)
        {
            if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
            {
                Width = 600;
                Height = 580;

                switch (formType)
                {
                    case "133":
                    case "60090":
                    case "179":
                    case "181":
                    case "141": Height += 15; break;
                    case "65300":
                    case "65308":
                    case "65301":
                    case "65309": Height -= 15; break;
                }
                return;
            }

            // Here several form types share one entry through stacked case labels: "720"/"721",
            // "20"/"40", "65214"/"65213" and "392"/"390". Changing one of those sizes changes it
            // for its partner too.
            switch (formType)
            {
                case "60014": 
                    Width = 551;
                    Height = 363;
                    break;
                case "992": 
                    Width = 571;
                    Height = 420;
                    break;
                case "134": 
                    Width = 630;
                    Height = 540;
                    break;
                case "651": 
                    Width = 552;
                    Height = 580;
                    break;
                case "976": 
                    Width = 562;
                    Height = 369;
                    break;
                case "150": 
                    Width = 620;
                    Height = 535;
                    break;
                case "720": 
                case "721": 
                    Width = 518;
                    Height = 430;
                    break;
                case "155": 
                    Width = 491;
                    Height = 325;
                    break;
                case "96": 
                    Width = 437;
                    Height = 415;
                    break;
                case "85": 
                    Width = 593;
                    Height = 426;
                    break;
                case "81": 
                    Width = 710;
                    Height = 470;
                    break;
                case "20": 
                case "40": 
                    Width = 440;
                    Height = 313;
                    break;
                case "40014": 
                    Width = 411;
                    Height = 347;
                    break;
                case "993": 
                    Width = 395;
                    Height = 350;
                    break;
                case "70001": 
                    Width = 528;
                    Height = 479;
                    break;
                case "640": 
                    Width = 407;
                    Height = 286;
                    break;
                case "668": 
                    Width = 522;
                    Height = 347;
                    break;
                case "958": 
                    Width = 440;
                    Height = 347;
                    break;
                case "940": 
                    Width = 585;
                    Height = 395;
                    break;
                case "170": 
                    Width = 609;
                    Height = 520;
                    break;
                case "426": 
                    Width = 609;
                    Height = 520;
                    break;
                case "504": 
                    Width = 602;
                    Height = 386;
                    break;
                case "606": 
                    Width = 589;
                    Height = 435;
                    break;
                case "612": 
                    Width = 594;
                    Height = 332;
                    break;
                case "614": 
                    Width = 562;
                    Height = 331;
                    break;
                case "850": 
                    Width = 413;
                    Height = 296;
                    break;
                case "385": 
                    Width = 616;
                    Height = 350;
                    break;
                case "841": 
                    Width = 655;
                    Height = 373;
                    break;
                case "10000000": 
                    Width = 508;
                    Height = 176;
                    break;
                case "655": 
                    Width = 578;
                    Height = 349;
                    break;
                case "672": 
                    Width = 566;
                    Height = 344;
                    break;
                case "65211": 
                    Width = 609;
                    Height = 460;
                    break;
                case "65214": 
                case "65213": 
                    Width = 525;
                    Height = 420;
                    break;
                // Unlike the older tables, this one sets both a default button and a size for
                // "60100", "60110", "60150" and "60126". The "60101" to "60104" entries still set
                // only the button and leave the size at 0.
                case "60100": 
                    DefaultButton = "2";
                    Width = 580;
                    Height = 550;
                    break;
                case "152": 
                    Width = 650;
                    Height = 355;
                    break;
                case "392": 
                case "390": 
                    Width = 900;
                    Height = 565;
                    break;
                case "60110": 
                    DefaultButton = "9";
                    Width = 625;
                    Height = 410;
                    break;
                case "60150": 
                    DefaultButton = "3";
                    Width = 575;
                    Height = 425;
                    break;
                case "60126": 
                    DefaultButton = "52";
                    Width = 560;
                    Height = 365;
                    break;
                case "60120": 
                    Width = 475;
                    Height = 310;
                    break;
                case "60101": 
                    DefaultButton = "3";
                    break;
                case "60102": 
                    DefaultButton = "3";
                    break;
                case "60103": 
                    DefaultButton = "3";
                    break;
                case "60104": 
                    DefaultButton = "3";
                    break;
                // "320" and "65201" appear only in this table and the later default table, so on
                // 2005 and 2007 these forms keep a size of 0.
                case "320": 
                    Width = 620;
                    Height = 390;
                    break;
                case "65201": 
                    Width = 600;
                    Height = 420;
                    break;
            }
        }

        /// <summary>
        /// Fallback table for every version the constructor does not name. Document forms start at
        /// 600 by 590 with the same ±15 height changes as the 8.8 table, so "133" gives 605 and
        /// "65300" gives 575. Many non-document sizes are copied from the 8.8 table, while others,
        /// such as "150", "134" and "668", are larger.
        /// </summary>
        private void TypeAndDescriptionForFuture(string formType)
        {
            if (IsFormTypePurchaseDocument(formType) || IsFormTypeSalesDocument(formType))
            {
                Width = 600;
                Height = 590;

                switch (formType)
                {
                    case "133":
                    case "60090":
                    case "179":
                    case "181":
                    case "141": Height += 15; break;
                    case "65300":
                    case "65308":
                    case "65301":
                    case "65309": Height -= 15; break;
                }
                return;
            }

            // Edits here affect every SBO major version that the constructor's switch does not
            // list. That includes any newly added enum value.
            switch (formType)
            {
                case "60014": 
                    Width = 651;
                    Height = 363;
                    break;
                case "992": 
                    Width = 575;
                    Height = 440;
                    break;
                case "134": 
                    Width = 730;
                    Height = 540;
                    break;
                case "651": 
                    Width = 552;
                    Height = 580;
                    break;
                case "976": 
                    Width = 562;
                    Height = 369;
                    break;
                case "150": 
                    Width = 690;
                    Height = 640;
                    break;
                case "720": 
                case "721": 
                    Width = 518;
                    Height = 430;
                    break;
                case "155": 
                    Width = 550;
                    Height = 325;
                    break;
                case "96": 
                    Width = 437;
                    Height = 415;
                    break;
                case "85": 
                    Width = 593;
                    Height = 426;
                    break;
                case "81": 
                    Width = 710;
                    Height = 470;
                    break;
                case "20": 
                case "40": 
                    Width = 440;
                    Height = 313;
                    break;
                case "40014": 
                    Width = 411;
                    Height = 347;
                    break;
                case "993": 
                    Width = 395;
                    Height = 350;
                    break;
                case "70001": 
                    Width = 528;
                    Height = 505;
                    break;
                case "640": 
                    Width = 500;
                    Height = 315;
                    break;
                case "668": 
                    Width = 660;
                    Height = 410;
                    break;
                case "958": 
                    Width = 540;
                    Height = 370;
                    break;
                case "940": 
                // "1250000940" shares its size with "940" and is recognised only by this fallback
                // table. On named versions it gets no size.
                case "1250000940": 
                    Width = 585;
                    Height = 470;
                    break;
                case "170": 
                // "170" and "426" have separate but equal entries in the 8.8 table; here they are
                // merged into one shared case.
                case "426": 
                    Width = 609;
                    Height = 530;
                    break;
                case "504": 
                    Width = 650;
                    Height = 530;
                    break;
                case "606": 
                    Width = 589;
                    Height = 435;
                    break;
                case "612": 
                    Width = 594;
                    Height = 332;
                    break;
                case "614": 
                    Width = 562;
                    Height = 331;
                    break;
                case "850": 
                    Width = 413;
                    Height = 296;
                    break;
                case "385": 
                    Width = 616;
                    Height = 350;
                    break;
                case "841": 
                    Width = 655;
                    Height = 373;
                    break;
                case "10000000": 
                    Width = 508;
                    Height = 176;
                    break;
                case "655": 
                    Width = 578;
                    Height = 349;
                    break;
                case "672": 
                    Width = 566;
                    Height = 344;
                    break;
                case "65211": 
                    Width = 609;
                    Height = 460;
                    break;
                case "65214": 
                case "65213": 
                    Width = 525;
                    Height = 430;
                    break;
                case "60100": 
                    DefaultButton = "2";
                    Width = 580;
                    Height = 550;
                    break;
                case "152": 
                    Width = 650;
                    Height = 355;
                    break;
                case "392": 
                case "390": 
                    Width = 900;
                    Height = 565;
                    break;
                case "60110": 
                    DefaultButton = "9";
                    Width = 625;
                    Height = 410;
                    break;
                case "60150": 
                    DefaultButton = "3";
                    Width = 575;
                    Height = 425;
                    break;
                case "60126": 
                    DefaultButton = "52";
                    Width = 560;
                    Height = 365;
                    break;
                case "60120": 
                    Width = 475;
                    Height = 310;
                    break;
                case "60101": 
                    DefaultButton = "3";
                    break;
                case "60102": 
                    DefaultButton = "3";
                    break;
                case "60103": 
                    DefaultButton = "3";
                    break;
                case "60104": 
                    DefaultButton = "3";
                    break;
                case "320": 
                    Width = 620;
                    Height = 390;
                    break;
                case "65201": 
                    Width = 600;
                    Height = 420;
                    break;
            }
        }

        /// <summary>Identifies a sales, purchse or AR/AP form. </summary>
        /// <param name="formType">Specifies type of a form.</param>
        public static bool IsFormTypeSalesOrPurchaseDocument(string formType)
        {
            // This is a static pass-through to SBO.ID.FormType, so the document checks give the
            // same answer with or without a TypeAndDescription instance. The constructor's tables
            // do not call it; they call the purchase and sales checks separately.
            return SBO.ID.FormType.IsSalesOrPurchaseDocument(formType);
        }

        /// <summary>Identifies a purchse of a AP form. </summary>
        /// <param name="formType">Specifies type of a form.</param>
        public static bool IsFormTypePurchaseDocument(string formType)
        {
            // Each version table calls this before its per-type lookup, so what SBO.ID.FormType
            // counts as a purchase document decides whether a form gets the shared document size.
            return SBO.ID.FormType.IsPurchaseDocument(formType);
        }

        /// <summary>Identifies a sales of a AR form. </summary>
        /// <param name="formType">Specifies type of a form.</param>
        public static bool IsFormTypeSalesDocument(string formType)
        {
            // This is the second half of the document check in every table method. It is reached
            // only when the purchase check returns false.
            return SBO.ID.FormType.IsSalesDocument(formType);
        }

    }
}

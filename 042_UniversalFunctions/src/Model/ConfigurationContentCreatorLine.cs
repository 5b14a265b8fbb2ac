/*
 * Describes one form item for the content creator, stored as a row of the table named in B1Table.
 * Each property maps to the user field in its B1Field attribute. The row holds the item's uid and
 * type, position, size, pane range and data binding. It also holds editability in add, find and OK
 * mode, text style and colours, linked object, grouping, off and on values and a password flag.
 * CreateEmptyInstance supplies defaults for a new line, and Clone copies every value into a new
 * object.
 */
namespace UniversalFunctions.Model
{
	using SBO;
	using UniversalFunctions.Functions.ContentCreator.Model;
	using SAPbouiCOM;

	[B1Table("@BOY_41_FUNC_L02")]
	public class ConfigurationContentCreatorLine : IB1Object
	{
		/// <summary>
		/// Leaves every property at its type default: null strings, false flags, and zero for
		/// numbers and enum values.
		/// </summary>
		public ConfigurationContentCreatorLine()
		{
		}

		/// <summary>
		/// Takes all 29 values by position, many of the same type, so arguments in the wrong order
		/// still compile. Each is assigned to the property of the same name.
		/// </summary>
		public ConfigurationContentCreatorLine(bool active, string bindingField, string bindingTable,
			string descriptionAndCaption, bool editAbleInAdd, bool editAbleInFind, bool editableInOk, int fromPane,
			int height, int left, int top, int toPane, ItemType type, string itemUid, int width,
			string validValues, bool affectsFormMode, bool rightJustified, bool suppressZeroes,
			BoTextStyle textStyle, int foreColor, int backColor, int fontSize,
			BoLinkedObject linkedObject, string linkTo, string groupWith, string valOff, string valOn, bool isPassword)
		{
			this.Active = active;
			this.BindingField = bindingField;
			this.BindingTable = bindingTable;
			this.DescriptionAndCaption = descriptionAndCaption;
			this.EditAbleInAdd = editAbleInAdd;
			this.EditAbleInFind = editAbleInFind;
			this.EditableInOk = editableInOk;
			this.FromPane = fromPane;
			this.Height = height;
			this.Left = left;
			this.Top = top;
			this.ToPane = toPane;
			this.Type = type;
			this.ItemUid = itemUid;
			this.Width = width;
			this.ValidValues = validValues;
			this.AffectsFormMode = affectsFormMode;
			this.RightJustified = rightJustified;
			this.SuppressZeroes = suppressZeroes;
			this.TextStyle = textStyle;
			this.ForeColor = foreColor;
			this.BackColor = backColor;
			this.FontSize = fontSize;
			this.LinkedObject = linkedObject;
			this.LinkTo = linkTo;
			this.GroupWith = groupWith;
			this.ValOff = valOff;
			this.ValOn = valOn;
			this.IsPassword = isPassword;
		}

		[B1Field("U_BOY_ACT")]
		public bool Active { get; set; }

		[B1Field("U_BOY_BFLD")]
		public string BindingField { get; set; }

		[B1Field("U_BOY_BTBL")]
		public string BindingTable { get; set; }

		[B1Field("U_BOY_DESC")]
		public string DescriptionAndCaption { get; set; }

		[B1Field("U_BOY_EAD")]
		public bool EditAbleInAdd { get; set; }

		[B1Field("U_BOY_EFI")]
		public bool EditAbleInFind { get; set; }

		[B1Field("U_BOY_EOK")]
		public bool EditableInOk { get; set; }

		[B1Field("U_BOY_FPN")]
		public int FromPane { get; set; }

		[B1Field("U_BOY_HGT")]
		public int Height { get; set; }

		[B1Field("U_BOY_LFT")]
		public int Left { get; set; }

		[B1Field("U_BOY_TOP")]
		public int Top { get; set; }

		[B1Field("U_BOY_TPN")]
		public int ToPane { get; set; }

		[B1Field("U_BOY_TYP")]
		public ItemType Type { get; set; }

		[B1Field("U_BOY_UID")]
		public string ItemUid { get; set; }

		[B1Field("U_BOY_WDT")]
		public int Width { get; set; }

		[B1Field("U_BOY_VV")]
		public string ValidValues { get; set; }

		[B1Field("U_BOY_AFM")]
		public bool AffectsFormMode { get; set; }

		[B1Field("U_BOY_RJ")]
		public bool RightJustified { get; set; }

		[B1Field("U_BOY_SZ")]
		public bool SuppressZeroes { get; set; }

		[B1Field("U_BOY_TS")]
		public BoTextStyle TextStyle { get; set; }

		[B1Field("U_BOY_FC")]
		public int ForeColor { get; set; }

		[B1Field("U_BOY_BC")]
		public int BackColor { get; set; }

		[B1Field("U_BOY_FS")]
		public int FontSize { get; set; }

		[B1Field("U_BOY_LO")]
		public BoLinkedObject LinkedObject { get; set; }

		[B1Field("U_BOY_LT")]
		public string LinkTo { get; set; }

		[B1Field("U_BOY_GW")]
		public string GroupWith { get; set; }

		[B1Field("U_BOY_VOFF")]
		public string ValOff { get; set; }

		[B1Field("U_BOY_VON")]
		public string ValOn { get; set; }

		[B1Field("U_BOY_ISPASS")]
		public bool IsPassword { get; set; }

		/// <summary>
		/// The defaults are active and a Label type, editable in all three modes and affecting form
		/// mode. Text is not right-justified, zeroes are not suppressed and the style is plain.
		/// There is no linked object and no password, every number is 0 and every string is empty.
		/// </summary>
		public static ConfigurationContentCreatorLine CreateEmptyInstance()
		{
			const string EmptyString = "";

			return new ConfigurationContentCreatorLine(true, EmptyString, EmptyString,
				EmptyString, true, true, true, 0, 0, 0, 0, 0, ItemType.Label, EmptyString, 0,
				EmptyString, true, false,
				false, BoTextStyle.ts_PLAIN, 0, 0, 0, BoLinkedObject.lf_None, EmptyString, EmptyString, EmptyString, EmptyString, false);
		}

		/// <summary>
		/// Passes all 29 properties through the full constructor in parameter order, so a property
		/// missing from this call is lost on every clone.
		/// </summary>
		public ConfigurationContentCreatorLine Clone()
		{
			return new ConfigurationContentCreatorLine(this.Active, this.BindingField, this.BindingTable,
				this.DescriptionAndCaption, this.EditAbleInAdd, this.EditAbleInFind, this.EditableInOk,
				this.FromPane, this.Height, this.Left, this.Top, this.ToPane, this.Type, this.ItemUid, this.Width,
				this.ValidValues,this.AffectsFormMode,this.RightJustified,this.SuppressZeroes,this.TextStyle,this.ForeColor,this.BackColor,this.FontSize,
				this.LinkedObject,this.LinkTo,this.GroupWith,this.ValOff,this.ValOn, this.IsPassword);
		}
	}
}

/*
 * Expands placeholder keywords in a text, such as a query, into values read from an SAP Business
 * One form, then returns the text. ReplaceDynamicKeywordsWithData first runs the special keyword
 * replacers. It then makes four regex passes: item keywords with a row part, item keywords without
 * one, data source keywords with a type, and data source keywords without one. A last step fills
 * in $[NEWID]. Each item match is resolved by GetItemValue, which reads the control by its item
 * type, and each data source match by GetDatasourceValue. Numeric text is cleaned by the currency
 * helpers, which read the company's decimal and thousands separators once and cache them for later
 * calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;

namespace SBO.Businesslogic
{
	public class DynamicItemData
	{
		/// <summary>
		/// Matches $[$item.col.type]. Each group is one character of any kind followed by letters,
		/// digits or underscores, so $[$grid1.Price.NUMBER] gives item "grid1", col "Price" and
		/// type "NUMBER".
		/// </summary>
		public const string RegExItemPattern = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
		/// <summary>
		/// Same as RegExItemPattern with a fourth row part, which also allows '-' so that LAST-1
		/// fits, as in $[$matrix1.Qty.NUMBER.LAST-1].
		/// </summary>
		public const string RegExItemPatternExtended = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\.(?<row>.[a-zA-Z0-9_-]*)]";
		/// <summary>
		/// Matches $[table.field.type]. Because the first character of the table group may be any
		/// character, this pattern also matches item keywords that begin with $[$.
		/// </summary>
		public const string RegExDbdsPattern = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
		/// <summary>
		/// Has no type group, so Groups["type"] of a match from this pattern is an unsuccessful
		/// group whose Value is empty.
		/// </summary>
		public const string RegExDbdsPatternWithoutType = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\]";
		/// <summary>
		/// Lazily loads the company's number separators and caches them in a static field, so the
		/// database is read only on the first call in the process.
		/// </summary>
		private static class NumberSeperatorController
		{
			private static NumberSeperatorData _cachedNumberSeperatorData;

			public static NumberSeperatorData GetNumberSeperatorData()
			{
				// A null cache means nothing has been loaded yet; the first result is stored and
				// returned from then on.
				return _cachedNumberSeperatorData ?? (_cachedNumberSeperatorData = GetFromDatabase());
			}

			private static NumberSeperatorData GetFromDatabase()
			{
				// The separators come from the company settings, not from the thread culture, so
				// parsing follows the separators that the client uses for display.
				var decimalAndSeperators = B1CompanyInfo.GetCompanyInfo().DecimalAndSeparators;

				return new NumberSeperatorData(decimalAndSeperators.DecimalSeperator,
											   decimalAndSeperators.ThousandsSeparator);
			}
		}

		/// <summary>
		/// Immutable pair holding the decimal and thousands separators used to normalise numeric
		/// text.
		/// </summary>
		private class NumberSeperatorData
		{
			public NumberSeperatorData(string decimalSeperator, string thousandSeperator)
			{
				DecimalSeperator = decimalSeperator;
				ThousandSeperator = thousandSeperator;
			}

			public string DecimalSeperator { get; private set; }
			public string ThousandSeperator { get; private set; }
		}

		/// <summary>
		/// Uses SqlStyle output and no form data object key, so a $[NEWID] keyword stays in the
		/// text.
		/// </summary>
		public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys)
		{
			return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, DynamicItemDataOutputStyle.SqlStyle,
												  null);
		}

		/// <summary>
		/// Uses SqlStyle output. The key is passed on so that $[NEWID] can be resolved.
		/// </summary>
		public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, string formDataObjectKey)
		{
			return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, DynamicItemDataOutputStyle.SqlStyle,
												  formDataObjectKey);
		}

		/// <summary>
		/// Uses the given output style and no form data object key, so $[NEWID] stays in the text.
		/// </summary>
		public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys,
															DynamicItemDataOutputStyle style)
		{
			return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, style, null);
		}

		/// <summary>
		/// Replaces every supported keyword in stringWithKeys and returns the result; row is the
		/// current row for item keywords that carry no row part of their own. The special keywords
		/// are handled first, item keywords before data source keywords, and NEWID last. Each pass
		/// rescans the text as the previous pass left it.
		/// </summary>
		public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys,
															DynamicItemDataOutputStyle style, string formDataObjectKey)
		{
			// Special keywords
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceUser(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplacePeriod(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceUserName(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceDatabaseName(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceLocalization(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCompanyName(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerName(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerDate(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerTime(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceSystemId(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceInstallationId(stringWithKeys);
			// The pane level is read from the form at the time of the call.
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentPanelevel(eventForm.PaneLevel, stringWithKeys);
			// The caller's row is written in here as a special keyword, separate from the row used
			// by item keywords below.
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceRow(stringWithKeys, row);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceAttactmentFolder(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceWordFolder(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceBitmapFolder(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceExcelFolder(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceExtensionFolder(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceXmlFolder(stringWithKeys);
			stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentLanguage(QuariFen.Addon.CurrentRunningLanguage,
																					 stringWithKeys);

			// Item keywords
			string prefix;

			// RawStyle leaves string and date values without quotes; every other style wraps them
			// in single quotes. Numbers are never wrapped in quotes.
			if (style == DynamicItemDataOutputStyle.RawStyle)
			{
				prefix = string.Empty;
			}
			else
			{
				prefix = "'";
			}

			// The item passes run before the data source passes. Otherwise the data source
			// patterns, whose first character may be '$', would also consume $[$item...] keywords.
			var regex = new Regex(RegExItemPatternExtended, RegexOptions.IgnoreCase);
			var matches = regex.Matches(stringWithKeys);
			if (matches.Count > 0)
			{
				// string.Replace swaps every copy of a keyword at once, so a later match of the
				// same keyword reads its value again but finds nothing left to replace.
				for (var index = 0; index < matches.Count; index++)
				{
					var match = matches[index];
					var original = match.Value;
					var item = match.Groups["item"].Value;
					var column = match.Groups["col"].Value;
					// Type names are compared in upper case, so "number" and "Number" both select
					// Number; any unknown type falls back to String.
					var formatType = match.Groups["type"].Value.ToUpperInvariant();
					var extrarow = match.Groups["row"].Value.ToUpperInvariant();
					DynamicItemDataFormatType dIFormatType;
					switch (formatType)
					{
						case "CURRENCY":
							dIFormatType = DynamicItemDataFormatType.Currency;
							break;
						case "NUMBER":
							dIFormatType = DynamicItemDataFormatType.Number;
							break;
						case "DATE":
							dIFormatType = DynamicItemDataFormatType.Date;
							break;
						default:
							dIFormatType = DynamicItemDataFormatType.String;
							break;
					}

					// -1 stands for "no row found". GetItemValue turns it into row 1 for a matrix
					// and row 0 for a grid.
					var newRow = -1;
					switch (extrarow)
					{
						case "":
							newRow = row;
							break;
						case "FIRST":
						case "LAST":
						case "LAST-1":
						case "SELECTED":
						case "FOCUSED":
							// Row words are resolved against the keyword's own item, which must be
							// a matrix or a grid to have any effect.
							var dynamicItem = eventForm.Items[item];
							switch (dynamicItem.Type)
							{
								case BoFormItemTypes.it_MATRIX:
									var matrix = new B1Matrix(dynamicItem.InnerItem, dynamicItem.InnerForm);
									// Matrix rows are counted from 1, so with 5 visible rows FIRST
									// gives 1, LAST gives 5 and LAST-1 gives 4.
									var count = matrix.VisualRowCount;
									switch (extrarow)
									{
										case "FIRST":
											newRow = 1;
											break;
										case "LAST":
											newRow = count;
											break;
										case "LAST-1":
											newRow = count - 1;
											break;
										case "SELECTED":
											// Searching from -1 returns the first selected row in
											// row order. When nothing is selected the result is -1
											// and newRow keeps its value.
											var selectedRow = matrix.GetNextSelectedRow(-1, BoOrderType.ot_RowOrder);
											if (selectedRow != -1)
												newRow = selectedRow;
											break;
										case "FOCUSED":
											// With no focused cell, newRow stays -1.
											var cellPosition = matrix.GetCellFocus();
											if (cellPosition != null)
												newRow = cellPosition.RowIndex;
											break;
									}
									break;

								case BoFormItemTypes.it_GRID:
									var grid = new B1Grid(dynamicItem.InnerItem, dynamicItem.InnerForm);
									// Grid rows are counted from 0, so with 5 rows FIRST gives 0,
									// LAST gives 4 and LAST-1 gives 3.
									var rows = grid.Rows;
									var totalCount = rows.Count;
									switch (extrarow)
									{
										case "FIRST":
											newRow = 0;
											break;
										case "LAST":
											newRow = totalCount - 1;
											break;
										case "LAST-1":
											newRow = totalCount - 2;
											break;
										case "SELECTED":
											var selectedRows = rows.SelectedRows;
											if (selectedRows.Count > 0)
											{
												// Passing 0 asks for the first selected row in row
												// order.
												newRow = selectedRows.Item(0, BoOrderType.ot_RowOrder);
											}
											break;
										case "FOCUSED":
											var cellPosition = grid.GetCellFocus();
											if (cellPosition != null)
											{
												newRow = cellPosition.RowIndex;
											}
											break;
									}
									break;
								// For any other item type the row word is ignored and the caller's
								// row is used.
								default:
									newRow = row;
									break;
							}
							break;

						default:
							int number;
							// A numeric row part such as "3" is used as is. Text that does not
							// parse leaves newRow at -1.
							if (int.TryParse(extrarow, out number))
								newRow = number;
							break;
					}
					// The value comes back as an object whose runtime type depends on the item
					// type and the format, so each output branch converts it itself.
					var value = GetItemValue(eventForm, item, column, newRow, dIFormatType);
					switch (dIFormatType)
					{
						case DynamicItemDataFormatType.String:
							var stringValue = value.ToString();
							if (style == DynamicItemDataOutputStyle.SqlStyle)
								stringValue = stringValue.Replace("'", "''");
							stringWithKeys = stringWithKeys.Replace(original, prefix + stringValue + prefix);
							break;

						case DynamicItemDataFormatType.Date:
							// Dates are written as yyyy-MM-dd, independent of culture; 30 Dec 1899
							// becomes '1899-12-30'.
							stringWithKeys = stringWithKeys.Replace(original, prefix + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + prefix);
							break;

						case DynamicItemDataFormatType.Number:
						case DynamicItemDataFormatType.Currency:
							// Numbers use the invariant culture without quotes or grouping; 1234.5
							// becomes 1234.5 whatever the user's locale is.
							stringWithKeys = stringWithKeys.Replace(original, Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
							break;
					}
				}
			}

			// The three-part item keywords use the caller's row directly, since they have no row
			// part.
			regex = new Regex(RegExItemPattern, RegexOptions.IgnoreCase);
			matches = regex.Matches(stringWithKeys);
			if (matches.Count > 0)
			{
				for (var index = 0; index < matches.Count; index++)
				{
					var match = matches[index];
					var original = match.Value;
					var item = match.Groups["item"].Value;
					var column = match.Groups["col"].Value;
					var formatType = match.Groups["type"].Value.ToUpperInvariant();
					DynamicItemDataFormatType dIFormatType;
					switch (formatType)
					{
						case "CURRENCY":
							dIFormatType = DynamicItemDataFormatType.Currency;
							break;
						case "NUMBER":
							dIFormatType = DynamicItemDataFormatType.Number;
							break;
						case "DATE":
							dIFormatType = DynamicItemDataFormatType.Date;
							break;
						default:
							dIFormatType = DynamicItemDataFormatType.String;
							break;
					}
					var value = GetItemValue(eventForm, item, column, row, dIFormatType);
					switch (dIFormatType)
					{
						case DynamicItemDataFormatType.String:
							var stringValue = value.ToString();
							if (style == DynamicItemDataOutputStyle.SqlStyle)
								stringValue = stringValue.Replace("'", "''");
							stringWithKeys = stringWithKeys.Replace(original, prefix + stringValue + prefix);
							break;

						case DynamicItemDataFormatType.Date:
							stringWithKeys = stringWithKeys.Replace(original, prefix + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + prefix);
							break;

						case DynamicItemDataFormatType.Number:
						case DynamicItemDataFormatType.Currency:
							stringWithKeys = stringWithKeys.Replace(original, Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
							break;
					}
				}
			}

			// Data source keywords with an explicit type. The value is read from the form's DB
			// data source, whose current record is used because the keyword has no row.
			regex = new Regex(RegExDbdsPattern, RegexOptions.IgnoreCase);
			matches = regex.Matches(stringWithKeys);
			if (matches.Count > 0)
			{
				for (var index = 0; index < matches.Count; index++)
				{
					var match = matches[index];
					var original = match.Value;
					var table = match.Groups["table"].Value;
					var field = match.Groups["field"].Value;
					var formatType = match.Groups["type"].Value.ToUpperInvariant();
					DynamicItemDataFormatType dIFormatType;
					switch (formatType)
					{
						case "CURRENCY":
							dIFormatType = DynamicItemDataFormatType.Currency;
							break;
						case "NUMBER":
							dIFormatType = DynamicItemDataFormatType.Number;
							break;
						case "DATE":
							dIFormatType = DynamicItemDataFormatType.Date;
							break;
						default:
							dIFormatType = DynamicItemDataFormatType.String;
							break;
					}
					// Passed by ref because GetDatasourceValue can change the format; with one of
					// the four explicit formats it leaves it unchanged.
					var value = GetDatasourceValue(eventForm, table, field, ref dIFormatType);
					switch (dIFormatType)
					{
						case DynamicItemDataFormatType.String:
							var stringValue = value.ToString();
							if (style == DynamicItemDataOutputStyle.SqlStyle)
								stringValue = stringValue.Replace("'", "''");
							stringWithKeys = stringWithKeys.Replace(original, prefix + stringValue + prefix);
							break;

						case DynamicItemDataFormatType.Date:
							stringWithKeys = stringWithKeys.Replace(original, prefix + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + prefix);
							break;

						case DynamicItemDataFormatType.Number:
						case DynamicItemDataFormatType.Currency:
							stringWithKeys = stringWithKeys.Replace(original, Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
							break;
					}
				}
			}

			// Keywords without a type, such as $[OCRD.CardCode], take their output format from the
			// field's database type.
			regex = new Regex(RegExDbdsPatternWithoutType, RegexOptions.IgnoreCase);
			matches = regex.Matches(stringWithKeys);
			if (matches.Count > 0)
			{
				for (var index = 0; index < matches.Count; index++)
				{
					var match = matches[index];
					var original = match.Value;
					var table = match.Groups["table"].Value;
					var field = match.Groups["field"].Value;
					// This pattern has no type group, so formatType is always empty here and each
					// match starts as NotDefined.
					var formatType = match.Groups["type"].Value.ToUpperInvariant();
					DynamicItemDataFormatType dIFormatType;
					switch (formatType)
					{
						case "":
							dIFormatType = DynamicItemDataFormatType.NotDefined;
							break;
						case "CURRENCY":
							dIFormatType = DynamicItemDataFormatType.Currency;
							break;
						case "NUMBER":
							dIFormatType = DynamicItemDataFormatType.Number;
							break;
						case "DATE":
							dIFormatType = DynamicItemDataFormatType.Date;
							break;
						default:
							dIFormatType = DynamicItemDataFormatType.String;
							break;
					}
					// For NotDefined, GetDatasourceValue sets dIFormatType from the field type,
					// and the switch below formats by that resolved type.
					var value = GetDatasourceValue(eventForm, table, field, ref dIFormatType);
					switch (dIFormatType)
					{
						case DynamicItemDataFormatType.NotDefined:
							break;
						case DynamicItemDataFormatType.String:
							var stringValue = value.ToString();
							if (style == DynamicItemDataOutputStyle.SqlStyle)
								stringValue = stringValue.Replace("'", "''");
							stringWithKeys = stringWithKeys.Replace(original, prefix + stringValue + prefix);
							break;

						case DynamicItemDataFormatType.Date:
							stringWithKeys = stringWithKeys.Replace(original, prefix + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + prefix);
							break;

						case DynamicItemDataFormatType.Number:
						case DynamicItemDataFormatType.Currency:
							stringWithKeys = stringWithKeys.Replace(original, Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
							break;
					}
				}
			}

			// NEWID is handled after all other keywords and only when a form data object key was
			// given.
			stringWithKeys = ReplaceNewId(stringWithKeys, formDataObjectKey);

			return stringWithKeys;
		}

		/// <summary>
		/// Swaps $[NEWID] for the key of the object just saved, read out of formDataObjectKey. The
		/// text is returned unchanged when there is no NEWID keyword, no key, or no known key field
		/// name in it.
		/// </summary>
		private static string ReplaceNewId(string stringWithKeys, string formDataObjectKey)
		{
			if (!Regex.IsMatch(stringWithKeys, @"\$\[NEWID\]", RegexOptions.IgnoreCase))
				return stringWithKeys;

			if (string.IsNullOrEmpty(formDataObjectKey))
				return stringWithKeys;

			// Only the object key is used here. The other constructor arguments are neutral values
			// so that the event's key parsers can be reused outside a real form data event.
			var b1FormDataEvent = new B1FormDataEvent(false, false, BoEventTypes.et_ALL_EVENTS, string.Empty, string.Empty, formDataObjectKey, string.Empty, false);
			string newId = null;

			// Key fields are found by a substring test that ignores case. The branches are tried
			// in the order written, and the first one that matches wins.
			if (formDataObjectKey.ToUpperInvariant().Contains("DocEntry".ToUpperInvariant()))
			{
				var newDocEntry = b1FormDataEvent.GetObjectKeyAsDocEntry();
				newId = newDocEntry.ToString();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("JdtNum".ToUpperInvariant()))
			{
				var newJdtNumber = b1FormDataEvent.GetObjectKeyAsJdtNum();
				newId = newJdtNumber.ToString();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("AbsoluteEntry".ToUpperInvariant()))
			{
				var newAbsoluteEntry = b1FormDataEvent.GetObjectKeyAsAbsoluteEntry();
				newId = newAbsoluteEntry.ToString();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("CardCode".ToUpperInvariant()))
			{
				newId = b1FormDataEvent.GetObjectKeyAsCardCode();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("ItemCode".ToUpperInvariant()))
			{
				newId = b1FormDataEvent.GetObjectKeyAsItemCode();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("EmployeeID".ToUpperInvariant()))
			{
				var newEmployeeID = b1FormDataEvent.GetObjectKeyAsEmployeeId();
				newId = newEmployeeID.ToString();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("EquipmentCardNum".ToUpperInvariant()))
			{
				var newCustomerEquipmentCardId = b1FormDataEvent.GetObjectKeyAsCustomerEquipmentCardId();
				newId = newCustomerEquipmentCardId.ToString();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("ContractID".ToUpperInvariant()))
			{
				var newServiceContractId = b1FormDataEvent.GetObjectKeyAsServiceContractId();
				newId = newServiceContractId.ToString();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("SolutionCode".ToUpperInvariant()))
			{
				var newSolutionKnowledgeBaseId = b1FormDataEvent.GetObjectKeyAsSolutionKnowledgeBaseId();
				newId = newSolutionKnowledgeBaseId.ToString();
			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("ContactCode".ToUpperInvariant()))
			{
				var newActivityCode = b1FormDataEvent.GetObjectKeyAsActivityCode();
				newId = newActivityCode.ToString();

			}
			else if (formDataObjectKey.ToUpperInvariant().Contains("OpprId".ToUpperInvariant()))
			{
				newId = b1FormDataEvent.GetObjectKeyAsSalesOpportunity().ToString();
			}

			// An empty result, for example from a key that names none of the fields above, leaves
			// $[NEWID] in the text.
			if (!string.IsNullOrEmpty(newId))
			{
				// Regex.Replace with IgnoreCase swaps every occurrence, so $[newid] is replaced as
				// well.
				stringWithKeys = Regex.Replace(stringWithKeys, @"\$\[NEWID\]", newId, RegexOptions.IgnoreCase);
			}

			return stringWithKeys;
		}

		/// <summary>
		/// Reads the value of a form item in the shape that formatType asks for, such as a string,
		/// a DateTime, an int or a double, dispatching on the item type. Unsupported item types,
		/// and formats an item cannot supply, throw. A format a branch does not handle leaves the
		/// initial empty string.
		/// </summary>
		public static object GetItemValue(B1Form eventForm, string itemUid, string columnUid, int row, DynamicItemDataFormatType formatType)
		{
			var value = (object)string.Empty;
			var item = eventForm.Items[itemUid];
			var type = item.Type;

			switch (type)
			{
				// Active X, linked button and rectangle items, and item types not listed, always
				// throw, which aborts the whole keyword replacement.
				case BoFormItemTypes.it_ACTIVE_X:
					throw new Exception("Item chosen was a Active X (Not supported item type)");

				case BoFormItemTypes.it_BUTTON:
					var butItem = new B1Button(item.InnerItem, item.InnerForm);
					// Buttons, folders, static texts, pictures and button combos return their text
					// whatever format was asked for. The caller's Date or Number conversion then
					// has to parse that text.
					value = butItem.Caption;
					break;

				case BoFormItemTypes.it_CHECK_BOX:
					var checkItem = new B1CheckBox(item.InnerItem, item.InnerForm);
					switch (formatType)
					{
						case DynamicItemDataFormatType.String:
							// As a String, a check box gives "Y" when checked and "N" otherwise.
							value = checkItem.Checked ? "Y" : "N";
							break;

						case DynamicItemDataFormatType.Number:
							// For Number, a checked box gives 1 and an unchecked one 0.
							value = checkItem.Checked ? 1 : 0;
							break;

						case DynamicItemDataFormatType.Date:
						case DynamicItemDataFormatType.Currency:
							throw new Exception("Item chosen was a combobox (Can't be converted to a Date or a float)");
					}

					break;

				case BoFormItemTypes.it_COMBO_BOX:
					var comboItem = new B1ComboBox(item.InnerItem, item.InnerForm);
					var selValComboItem = comboItem.Selected;
					switch (formatType)
					{
						case DynamicItemDataFormatType.String:
							// With no selection, a combo box gives an empty string or 0 instead of
							// throwing.
							value = selValComboItem != null ? selValComboItem.Value : string.Empty;
							break;

						case DynamicItemDataFormatType.Number:
							// The selected value must be integer text when Number is asked for,
							// otherwise Convert.ToInt32 throws.
							value = selValComboItem != null ? Convert.ToInt32(selValComboItem.Value) : 0;
							break;

						case DynamicItemDataFormatType.Date:
						case DynamicItemDataFormatType.Currency:
							throw new Exception("Item chosen was a combobox (Can't be converted to a Date or a float)");
					}

					break;

				case BoFormItemTypes.it_EDIT:
				case BoFormItemTypes.it_EXTEDIT:
					var editItem = new B1EditText(item.InnerItem, item.InnerForm);
					switch (formatType)
					{
						case DynamicItemDataFormatType.String:
							value = editItem.Value;
							break;

						case DynamicItemDataFormatType.Date:
							var strValue = editItem.Value;
							if (strValue != string.Empty)
							{
								// The date is taken from the edit text's own date conversion, not
								// from parsing the displayed text here.
								value = editItem.ValueAsDateTime;
							}
							else
							{
								//Null date in SAP (Happens with edittextboxes)
								value = new DateTime(1899, 12, 30);
							}
							break;

						case DynamicItemDataFormatType.Number:
						case DynamicItemDataFormatType.Currency:
							var stringValueWithoutCurrencyFormat = editItem.Value;
							if (stringValueWithoutCurrencyFormat != string.Empty)
							{
								// Currency codes and company separators are removed first, so "EUR
								// 1.234,50" with ',' as decimal and '.' as thousands separator
								// parses as 1234.5.
								stringValueWithoutCurrencyFormat = RemoveCurrencyCodesAndFixDecimalAndSeperators(stringValueWithoutCurrencyFormat);
								value = Convert.ToDouble(stringValueWithoutCurrencyFormat, CultureInfo.InvariantCulture);
							}
							else
							{
								// An empty numeric field counts as 0.
								value = 0.0;
							}
							break;
					}
					break;

				case BoFormItemTypes.it_FOLDER:
					var folderItem = new B1Folder(item.InnerItem, item.InnerForm);
					value = folderItem.Caption;
					break;

				case BoFormItemTypes.it_GRID:
					{
						// A missing row (-1) means the first grid row, 0.
						if (row == -1)
							row = 0;

						var grid = new B1Grid(item.InnerItem, item.InnerForm);
						var dataTable = grid.DataTable;
						// The grid row index is translated to a data table row index before the
						// data table is read.
						var dataTableRow = grid.GetDataTableRowIndex(row);

						switch (formatType)
						{
							case DynamicItemDataFormatType.String:
								value = dataTable.GetValueAsString(columnUid, dataTableRow);
								break;

							case DynamicItemDataFormatType.Date:
								value = Convert.ToDateTime(dataTable.GetValueAsDateTime(columnUid, dataTableRow));
								break;

							case DynamicItemDataFormatType.Number:
							case DynamicItemDataFormatType.Currency:
								var stringValueWithoutCurrencyFormat = dataTable.GetValueAsString(columnUid, dataTableRow);
								stringValueWithoutCurrencyFormat =
									RemoveCurrencyCodesAndFixDecimalAndSeperators(stringValueWithoutCurrencyFormat);
								value = Convert.ToDouble(stringValueWithoutCurrencyFormat, CultureInfo.InvariantCulture);
								break;
						}
					}
					break;

				case BoFormItemTypes.it_LINKED_BUTTON:
					throw new Exception("Item chosen was a linked button (Not supported item type)");

				case BoFormItemTypes.it_MATRIX:
					{
						// Matrix rows start at 1, so both -1 and 0 mean the first row.
						if (row == -1 || row == 0)
							row = 1;

						var matrix = new B1Matrix(item.InnerItem, item.InnerForm);
						var matrixColumn = matrix.Columns[columnUid];
						// The cell is read once as text, and every format is derived from that
						// text.
						var stringValue = matrixColumn.GetValueAsString(row);

						switch (formatType)
						{
							case DynamicItemDataFormatType.String:
								value = stringValue;
								break;

							case DynamicItemDataFormatType.Date:
								// Matrix dates come as yyyyMMdd text, so "20240115" gives 15 Jan
								// 2024. An empty cell gives DateTime.MinValue, which is later
								// written as 0001-01-01.
								value = stringValue != string.Empty ? DateTime.ParseExact(stringValue, "yyyyMMdd", CultureInfo.InvariantCulture) : DateTime.MinValue;
								break;

							case DynamicItemDataFormatType.Number:
							case DynamicItemDataFormatType.Currency:
								var stringValueWithoutCurrencyFormat = stringValue;
								stringValueWithoutCurrencyFormat = RemoveCurrencyCodesAndFixDecimalAndSeperators(stringValueWithoutCurrencyFormat);
								try
								{
									value = stringValueWithoutCurrencyFormat != string.Empty ? Convert.ToDouble(stringValueWithoutCurrencyFormat, CultureInfo.InvariantCulture) : 0.0;
								}
								catch (Exception ex)
								{
									// The text that failed is put into the message so a bad cell
									// can be found; the original exception is not kept.
									throw new Exception(string.Format("Error converting: '{0}' to float: {1}", stringValueWithoutCurrencyFormat, ex.Message));
								}

								break;
						}
					}
					break;

				case BoFormItemTypes.it_OPTION_BUTTON:
					{
						var optionBtn = new B1OptionBtn(item.InnerItem, item.InnerForm);
						switch (formatType)
						{
							case DynamicItemDataFormatType.String:
								// An option button returns the value of the data source it is
								// bound to, not its caption.
								value = optionBtn.GetDataSourceValueAsString();
								break;

							case DynamicItemDataFormatType.Number:
								value = optionBtn.GetDataSourceValueAsDouble();
								break;

							case DynamicItemDataFormatType.Date:
							case DynamicItemDataFormatType.Currency:
								throw new Exception("Item chosen was a Optionbutton (Can't be converted to a Date or a float)");
						}
					}
					break;

				case BoFormItemTypes.it_PANE_COMBO_BOX:
					var paneCombo = new B1PaneComboBox(item.InnerItem, item.InnerForm);
					switch (formatType)
					{
						case DynamicItemDataFormatType.String:
							// Unlike the normal combo box, the pane combo box has no null check on
							// Selected.
							value = paneCombo.Selected.Value;
							break;

						case DynamicItemDataFormatType.Number:
							value = Convert.ToInt32(paneCombo.Selected.Value);
							break;

						case DynamicItemDataFormatType.Date:
						case DynamicItemDataFormatType.Currency:
							throw new Exception("Item chosen was a PaneCombobox (Can't be converted to a Date or a float)");
					}
					break;

				case BoFormItemTypes.it_PICTURE:
					var paneReference = new B1PictureBox(item.InnerItem, item.InnerForm);
					value = paneReference.Picture;
					break;

				case BoFormItemTypes.it_RECTANGLE:
					throw new Exception("Item chosen was a rectangle (Not supported item type)");

				case BoFormItemTypes.it_STATIC:
					var staticText = new B1StaticText(item.InnerItem, item.InnerForm);
					value = staticText.Caption;
					break;

				case BoFormItemTypes.it_BUTTON_COMBO:
					var buttonCombobox = new B1ButtonCombobox(item.InnerItem, item.InnerForm);
					value = buttonCombobox.SelectedValue;
					break;

				default:
					throw new Exception("Unknown itemtype: " + type);
			}
			return value;
		}

		/// <summary>
		/// Gets a value from a datasource
		/// </summary>
		/// <param name="eventForm"></param>
		/// <param name="table">The table as a string</param>
		/// <param name="field">The field as a string</param>
		/// <param name="formatType">From attribute</param>
		/// <returns></returns>
		public static object GetDatasourceValue(B1Form eventForm, string table, string field, ref DynamicItemDataFormatType formatType)
		{
			var datasource = eventForm.DBDatasources[table.ToUpperInvariant()];
			switch (formatType)
			{
				case DynamicItemDataFormatType.String:
					return datasource.GetValueAsString(field);

				case DynamicItemDataFormatType.Number:
					return datasource.GetValueAsInteger(field);

				case DynamicItemDataFormatType.Date:
					return datasource.GetValueAsDateTime(field);

				case DynamicItemDataFormatType.Currency:
					return datasource.GetValueAsDouble(field);

				default:
					// Float and integer fields both become Number, date fields become Date, and
					// every other field type becomes String.
					var boFieldsType = datasource.Fields.Item(field).Type;
					switch (boFieldsType)
					{
						case BoFieldsType.ft_Date:
							formatType = DynamicItemDataFormatType.Date;
							return datasource.GetValueAsDateTime(field);
						case BoFieldsType.ft_Float:
							formatType = DynamicItemDataFormatType.Number;
							return datasource.GetValueAsDouble(field);
						case BoFieldsType.ft_Integer:
							formatType = DynamicItemDataFormatType.Number;
							return datasource.GetValueAsInteger(field);
						default:
							formatType = DynamicItemDataFormatType.String;
							return datasource.GetValueAsString(field);
					}
			}
		}

		/// <summary>
		/// Removes a currency code from numeric text and turns it into invariant form. The
		/// separators are only normalised when a currency code was found; other text is just
		/// trimmed.
		/// </summary>
		public static string RemoveCurrencyCodesAndFixDecimalAndSeperators(string value)
		{
			bool replaced;
			value = RemoveCurrencyCodes(value, out replaced);
			if (replaced)
			{
				// Example with ',' as decimal and '.' as thousands separator: "1.234,50" loses the
				// '.' and then has ',' turned into '.', giving "1234.50". Removing the thousands
				// separator first keeps the new decimal point from being removed when the
				// thousands separator is '.'.
				var numberSeperatorData = NumberSeperatorController.GetNumberSeperatorData();
				if (!string.IsNullOrEmpty(numberSeperatorData.ThousandSeperator))
					value = value.Replace(numberSeperatorData.ThousandSeperator, string.Empty);
				if (numberSeperatorData.DecimalSeperator != ".")
					value = value.Replace(numberSeperatorData.DecimalSeperator, ".");
			}

			return value;
		}

		/// <summary>
		/// Same as the overload below, without reporting whether a code was found.
		/// </summary>
		public static string RemoveCurrencyCodes(string value)
		{
			bool replaced;
			return RemoveCurrencyCodes(value, out replaced);
		}

		/// <summary>
		/// Removes every occurrence of the first currency code found in value and trims the result;
		/// replaced tells whether any code was found. The currency list is fetched on every call.
		/// </summary>
		public static string RemoveCurrencyCodes(string value, out bool replaced)
		{
			// Sort to make the first in the list the one with the most characters, so removes the correct one if for instances exist with EUR and EURO currencycodes
			var currencies = Currencies.GetCurrencies().OrderByDescending(x => x.CurrencyCode.Length).ToList();
			replaced = false;

			// The loop stops after the first code that matches, so at most one currency code is
			// removed, for example "100 USD" becomes "100".
			for (var index = 0; (!replaced && index < currencies.Count); index++)
			{
				var curCurrency = currencies[index].CurrencyCode;
				if (value.Contains(curCurrency))
				{
					replaced = true;
					value = value.Replace(curCurrency, string.Empty);
				}
			}

			value = value.Trim();

			return value;
		}

		/// <summary>
		/// Returns the first currency code contained in value, checked in the order
		/// Currencies.GetCurrencies returns them, or an empty string when none is contained.
		/// </summary>
		public static string GetCurrencyFromFieldWithCurrencyAndAmount(string value)
		{
			var currencies = Currencies.GetCurrencies();
			var found = false;
			var returnCurrency = string.Empty;

			for (var index = 0; (!found && index < currencies.Count); index++)
			{
				returnCurrency = currencies[index].CurrencyCode;
				if (value.Contains(returnCurrency))
				{
					found = true;
				}
			}

			return found ? returnCurrency : string.Empty;
		}

		/// <summary>
		/// Splits out the item, column and formattype from a string with itemkeywords with formattypes
		/// </summary>
		/// <param name="input">The string</param>
		/// <param name="originalvalue">The original value of the item, column, formatType string is returned</param>
		/// <param name="item">The item</param>
		/// <param name="column">The column</param>
		/// <param name="type">The FormatType</param>
		public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type)
		{
			// The row part is parsed but discarded.
			string row;
			GetItemColumnAndTypeByKeyword(input, out originalvalue, out item, out column, out type, out row);
		}

		/// <summary>
		/// Splits out the item, column, formattype and row from a string with itemkeywords with formattypes
		/// </summary>
		/// <param name="input">The string</param>
		/// <param name="originalvalue">The original value of the item, column, formatType string is returned</param>
		/// <param name="item">The item</param>
		/// <param name="column">The column</param>
		/// <param name="type">The FormatType</param>
		/// <param name="row">The row</param>
		public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type, out string row)
		{
			// Every output starts empty, so a caller gets empty strings when input holds no item
			// keyword.
			originalvalue = string.Empty;
			item = string.Empty;
			column = string.Empty;
			type = string.Empty;
			row = string.Empty;

			// Only the first match is used. The four-part form is tried first, and the three-part
			// form only if no four-part keyword exists anywhere in input.
			var regex = new Regex(RegExItemPatternExtended, RegexOptions.IgnoreCase);
			var matches = regex.Matches(input);

			if (matches.Count > 0)
			{
				var match = matches[0];
				originalvalue = match.Value;
				item = match.Groups["item"].Value;
				column = match.Groups["col"].Value;
				type = match.Groups["type"].Value.ToUpperInvariant();
				// Type and row are returned in upper case, matching the words compared in
				// ReplaceDynamicKeywordsWithData.
				row = match.Groups["row"].Value.ToUpperInvariant();
			}
			else
			{
				regex = new Regex(RegExItemPattern, RegexOptions.IgnoreCase);
				matches = regex.Matches(input);

				if (matches.Count > 0)
				{
					var match = matches[0];
					originalvalue = match.Value;
					item = match.Groups["item"].Value;
					column = match.Groups["col"].Value;
					type = match.Groups["type"].Value.ToUpperInvariant();
				}
			}
		}

		/// <summary>
		/// Splits out the table, field and formattype from a string with DBDS like keyword $[TABLE.FIELD.TYPE]
		/// </summary>
		/// <param name="input">The string</param>
		/// <param name="dbdsOrg">Org data</param>
		/// <param name="dbdsTable">The Table</param>
		/// <param name="dbdsField">The Field</param>
		/// <param name="dbdsType">The FormatType</param>
		public static void GetTableFieldAndTypeByKeyword(string input, out string dbdsOrg, out string dbdsTable, out string dbdsField, out string dbdsType)
		{
			// Every output starts empty, so a caller gets empty strings when input holds no data
			// source keyword.
			dbdsOrg = string.Empty;
			dbdsTable = string.Empty;
			dbdsField = string.Empty;
			dbdsType = string.Empty;

			// The typed form is tried first. Only when input contains no typed keyword is the
			// untyped form searched.
			var regex = new Regex(RegExDbdsPattern, RegexOptions.IgnoreCase);
			var matches = regex.Matches(input);

			if (matches.Count > 0)
			{
				var match = matches[0];
				dbdsOrg = match.Value;
				dbdsTable = match.Groups["table"].Value;
				dbdsField = match.Groups["field"].Value;
				dbdsType = match.Groups["type"].Value.ToUpperInvariant();
			}
			else
			{
				regex = new Regex(RegExDbdsPatternWithoutType, RegexOptions.IgnoreCase);
				matches = regex.Matches(input);

				if (matches.Count > 0)
				{
					var match = matches[0];
					dbdsOrg = match.Value;
					dbdsTable = match.Groups["table"].Value;
					dbdsField = match.Groups["field"].Value;
					// The untyped pattern has no type group, so dbdsType is always empty on this
					// path.
					dbdsType = match.Groups["type"].Value.ToUpperInvariant();
				}
			}
		}
	}
}

/*
 * Adds Mailchimp controls to form type "134" and handles their events. On form load, DesignForm
 * adds a sync button, a properties button, a title and a background rectangle to pane 3. Item
 * events send Properties presses to ShowProperties, Refresh presses to SyncSelectedContact, and
 * combo changes in the unsubscribe column to AlertForUnsub. Two static flags coordinate the column
 * writes: _promptForUnsubChange stops the prompt while a sync runs, and _validateUnsubscribe is
 * cleared while SetUnsubStatus writes the column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Control;
using B1MailChimp.Model;
using B1MailChimp.LRF;
using CookComputing.XmlRpc;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1MailChimp.View
{
	public class BusinessPartnerForm : ModuleFormAdapter
	{
		public BusinessPartnerForm(AddonData addonData)
			: base(addonData)
		{
		}

		/// <summary>
		/// The base handler runs first. The branches are checked in order, and at most one handles
		/// a given event.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			// Only interested in the Business Partner Master Data Form
			if (pVal.FormTypeEx != "134")
			{
				return;
			}

			// AddUserFields
			if (pVal.IsFormLoading())
			{
				DesignForm(eventForm);
			}
			else if (pVal.IsItemPressed(Button.Properties))
			{
				// The properties window opens only when the form is in OK or View mode; in any
				// other mode a warning is shown.
				if (pVal.IsFormModeOK || pVal.IsFormModeView)
				{
					ShowProperties(eventForm);
				}
				else
				{
					Notification.StatusbarWarning(Translation.PropertiesWindowIsOnlyAvailableInOkMode);
				}
			}
			else if (pVal.IsItemPressed(Button.Refresh) && !pVal.IsFormModeFind)
			{
				SyncSelectedContact(eventForm);
			}
			else if (pVal.IsComboSelect(Matrix.SelectedContact, "U_BOY_18_UNSUB", EventState.BeforeAction))
			{
				if (pVal.ItemChanged && _promptForUnsubChange)
					AlertForUnsub(pVal, eventForm);
			}
		}

		/// <summary>
		/// While this is false, an attempt to clear the unsubscribe flag is not blocked.
		/// SetUnsubStatus sets it to false around its own write.
		/// </summary>
		private static bool _validateUnsubscribe = true;

		/// <summary>
		/// Acts only when there is a configured Api, the email in column "8" of row 1 is non-empty,
		/// and the matrix has exactly one row. If the stored flag is not yet set, the user
		/// confirms: yes unsubscribes the email from every list found, and no cancels the change.
		/// If the flag is already set, the change is blocked while _validateUnsubscribe is true.
		/// </summary>
		private static void AlertForUnsub(B1ItemEvent pVal, B1Form eventForm)
		{
			if (ConfigurationController.GetConfiguration().Api == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty(eventForm.Matrixes[Matrix.SelectedContact].Columns["8"].GetValueAsString(1)))
			{
				var selectedContact = eventForm.Matrixes[Matrix.SelectedContact];

				if (selectedContact.RowCount == 1)
				{
					var unsub = selectedContact.Columns["U_BOY_18_UNSUB"];
					if (!unsub.GetDataSourceValueAsBoolean())
					{
						if (Notification.Prompt(Translation.AreYouSureYouWantToUnsubscribeTheSelectedContactPerson))
						{
							Notification.StatusbarWarning(Translation.UpdatingMailchimpWithNewInfoPleaseWait);
							var email = selectedContact.Columns["8"].GetValueAsString(1);
							var member = MemberInfoController.FindMemberByEmail(email);
							if (member.Count != 0)
							{
								foreach (MemberInfo memberInfo in member)
								{
									MemberController.MemberUnsubscribe(memberInfo.Email, memberInfo.ListId);
								}
							}
							else
							{
								// The error is shown but BubbleEvent stays true, so the combo
								// change still goes ahead.
								Notification.StatusbarError(Translation.MemberIsNotPartOfAnyListAndCannotBeUnsubscribed);
								return;
							}
						}
						else
						{
							pVal.BubbleEvent = false;
							return;
						}
					}
					else
					{
						if (_validateUnsubscribe)
						{
							Notification.StatusbarWarning(Translation.YouCannotReubscribeAContactPersonHeOrSheWillHaveToDoItManually);
							pVal.BubbleEvent = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// SyncSelectedContact sets this to false so that its own writes to the unsubscribe column
		/// do not raise the prompt. A finally block restores it.
		/// </summary>
		private static bool _promptForUnsubChange = true;

		/// <summary>
		/// Requires a non-empty ApiKey, OK mode, exactly one contact row and a non-empty email. It
		/// computes the bounce status across all lists, writes both flag columns, then sends merge
		/// tags to every list. The unsubscribe rule matches SharedSync.DoSync: unsubscribed on some
		/// list and subscribed on none.
		/// </summary>
		private static void SyncSelectedContact(B1Form eventForm)
		{
			if (string.IsNullOrEmpty(ConfigurationController.GetConfiguration().ApiKey))
			{
				Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
				return;
			}
			if (eventForm.Mode != BoFormMode.fm_OK_MODE)
			{
				Notification.StatusbarWarning(Translation.OnlyAvaliableInOkMode);
				return;
			}
			Notification.StatusbarWarning(Translation.PleaseWaitWhileContactingMailChimp);
			var selectedContact = eventForm.Matrixes[Matrix.SelectedContact];
			if (selectedContact.RowCount == 1)
			{
				var emailColumn = selectedContact.Columns["8"];
				var email = emailColumn.GetValueAsString(1);
				if (!string.IsNullOrEmpty(email))
				{
					try
					{
						_promptForUnsubChange = false;
						var member = MemberInfoController.FindMemberByEmail(email);
						if (member.Count != 0)
						{
							bool bounceStatus = IsBounce(member);

							var unsub = false;
							var sub = false;
							var action = false;
							// For example, unsubscribed on list A and subscribed on list B gives
							// unsub and sub both true, so action stays false and the column is set
							// to "N".
							foreach (var memberInfo in member)
							{
								var emailUpperCase = memberInfo.Email.ToUpperInvariant();
								var isUnsubscribed = MemberController.MembersUnSubscribed(memberInfo.ListId).Any(x => x.Email.ToUpperInvariant() == emailUpperCase);

								if (isUnsubscribed)
								{
									unsub = true;
								}
								var isSubscribed = MemberController.MembersSubscribed(memberInfo.ListId).Any(x => x.Email.ToUpperInvariant() == emailUpperCase);

								if (isSubscribed)
								{
									sub = true;
								}
							}

							if (unsub && !sub)
							{
								action = true;
							}
							SetBounceStatus(selectedContact, bounceStatus);
							SetUnsubStatus(action, selectedContact);
							UpdateContactPersonInMailchimp(email, member);
							Notification.StatusbarSuccess(Translation.RefreshCompleted);
						}
						else
						{
							Notification.StatusbarError(Translation.CouldNotUpdateTheContactPersonAsTheEmailDoesNotExistInMailChimp);
						}
					}
					finally
					{
						_promptForUnsubChange = true;
					}
				}
			}
		}

		/// <summary>
		/// Sends one request per list. An XML-RPC fault is shown on the status bar and the loop
		/// continues with the next list, while any other exception propagates to the caller.
		/// </summary>
		private static void UpdateContactPersonInMailchimp(string email, IEnumerable<MemberInfo> member)
		{
			foreach (var memberInfo in member)
			{
				var mergeTags = MergeTagsMapperController.GetMergeTagsForEmail(memberInfo.ListId,
																			   email);
				var subscribeAndUpdate = new MemberSubscribeAndUpdate(memberInfo.ListId, email, mergeTags, "Html", false, true, true, false);
				try
				{
					MemberController.MemberSubscibeAndUpdate(subscribeAndUpdate);
					Notification.StatusbarSuccess(Translation.UpdatedMailchimpWithNewInfo);
				}
				catch (XmlRpcFaultException m)
				{
					Notification.StatusbarError(string.Format("{0} - Code: {1}", m.FaultString, m.FaultCode));
				}
			}
		}

		/// <summary>
		/// Writes row 1 only. _validateUnsubscribe is turned off and back on around the write, so
		/// the write itself is not blocked.
		/// </summary>
		private static void SetUnsubStatus(bool unsub, B1Matrix selectedContact)
		{
			_validateUnsubscribe = false;
			selectedContact.Columns["U_BOY_18_UNSUB"].SetValue(1, unsub ? "Y" : "N");
			_validateUnsubscribe = true;
		}
        private static void SetBounceStatus(B1Matrix selectedContact, bool bounce)
        {
            var col = selectedContact.Columns["U_BOY_18_BOUNCE"];
            col.SetValue(1, bounce ? "Y" : "N");
        }

		/// <summary>
		/// Once a bounce is found, the if skips further IsBounce calls, although the loop still
		/// runs over the remaining members.
		/// </summary>
		private static bool IsBounce(IEnumerable<MemberInfo> member)
		{
			var bounceStatus = false;
			foreach (var memberInfo in member)
			{
				if (!bounceStatus)
				{
					bounceStatus = MemberInfoController.IsBounce(memberInfo.ListId, memberInfo.Email);
				}
			}
			return bounceStatus;
		}

		/// <summary>
		/// Reads the contact id from column "1" and the email from column "8" of row 1. It does
		/// nothing unless the matrix has exactly one row.
		/// </summary>
		private static void ShowProperties(B1Form eventForm)
		{
			var selectedContact = eventForm.Matrixes[Matrix.SelectedContact];
			if (selectedContact.RowCount == 1)
			{
				var contactId = selectedContact.Columns["1"].GetValueAsString(1);
				var email = selectedContact.Columns["8"].GetValueAsString(1);
				if (!string.IsNullOrEmpty(email))
				{
					PropertiesForm.OpenForm(email, contactId);
				}
				else
				{
					Notification.StatusbarError(Translation.PleaseInputAEmailForTheContactPerson);
				}
			}
		}

		/// <summary>
		/// Private structs act as named groups of item and column ids for this form.
		/// Matrix.ColumnSelected holds the same "8" and "1" ids that the methods above use as
		/// literals.
		/// </summary>
		private struct Button
		{
			public const string Properties = "BOY_04_1"; //Propeties from selected Contact Person
			public const string Refresh = "BOY_04_3"; //Refresh Selected from Selected Contact Person
		}
		private struct Matrix
		{
			public const string SelectedContact = "107";
			public struct ColumnSelected
			{
				public const string Email = "8";
				public const string ContactId = "1";
			}
		}
		private struct Rectangle
		{
			public const string MailChimp = "BOY_04_4"; //Mailchimp Title Part #1
		}
		private struct StaticText
		{
			public const string MailChimp = "BOY_04_2"; //Mailchimp Title Part #2
		}

		/// <summary>
		/// Freezing stops the form from redrawing while items are added, and the finally block
		/// unfreezes it even if adding an item fails. The title is placed 10 units below existing
		/// item "115", and the rest of the layout is placed relative to the title.
		/// </summary>
		private static void DesignForm(B1Form eventForm)
		{
			try
			{
				eventForm.Freeze();

				var syncButton = eventForm.Buttons.AddToPane(3, Button.Refresh, Translation.SyncSelectedContactPerson, 190, 19);
				var propertiesButton = eventForm.Buttons.AddToPane(3, Button.Properties, Translation.PropertiesForSelectedContactPerson, 190, 19);
				var mailChimpTitleStaticText = eventForm.StaticTexts.AddToPane(3, StaticText.MailChimp, Translation.MailChimp);
				var mailChimpBackgroundRectangle = eventForm.Rectangles.AddToPane(3, Rectangle.MailChimp, 272, 50);

				mailChimpTitleStaticText.PlaceBelow("115", 10);
				mailChimpBackgroundRectangle.PlaceBelow(mailChimpTitleStaticText);
				if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
				{
                    // Rectangles dont resize with form in B1, we need to manually add the missing pixels (center - left calculation)
					mailChimpBackgroundRectangle.Left -= 170;
					syncButton.PlaceBelow(mailChimpTitleStaticText, 5);
					syncButton.Move(-165, 0); //set center to text
					propertiesButton.PlaceBelow(syncButton);

				}
				else
				{
					syncButton.PlaceBelow(mailChimpTitleStaticText, 5);
					syncButton.Move(5, 0); //adjust button to left
					propertiesButton.PlaceBelow(syncButton);
				}

				// Properties is only ENabled on OK mode
				propertiesButton.SetEnabledStatus(BoAutoFormMode.afm_All, false);
				// The all-modes setting disables the button first, and this call then re-enables
				// it for OK mode only.
				propertiesButton.SetEnabledStatus(BoAutoFormMode.afm_Ok, true);
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}
		/// <summary>
		/// After a data load succeeds, the Properties button is enabled directly. Any exception
		/// from finding or casting the button is ignored.
		/// </summary>
		public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
		{
			base.EventFormData(pVal, eventForm);

			// Only interested in the Business Partner Master Data Form
			if (pVal.FormTypeEx != "134")
			{
				return;
			}
			if (pVal.IsDataLoad() && pVal.ActionSuccess)
			{
				try
				{
					((B1Button)eventForm.Buttons[Button.Properties]).Enabled = true;
				}
				catch
				{
				}
			}
		}
	}
}

/*
 * Sends an internal message to one user through the DI company connection, in two forms: a plain
 * message, and one that also carries a linked column for a business partner or item looked up by
 * its code. Both build a Messages object with a subject, text, priority and a single recipient
 * marked for internal delivery. Each then adds the message and turns a non-zero result into an
 * exception that carries the last DI error description.
 */
using System;
using SAPbobsCOM;

namespace SBO.Businesslogic
{
    public class InternalMessages
    {
        /// <param name="toUser">usercode of user to get internal message</param>
        /// <param name="message">message to send</param>
        /// <exception cref="Exception"/>
        public static void SendInternalMessage(string toUser, string subject, string message, BoMsgPriorities priority)
        {
            var newMessage = (Messages)DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oMessages);

            newMessage.Subject = subject;
            newMessage.MessageText = message;
            newMessage.Priority = priority;

            newMessage.Recipients.UserCode = toUser;
            newMessage.Recipients.SendInternal = BoYesNoEnum.tYES;

            newMessage.Recipients.Add();

            // Add returns 0 on success and any other value means the message was not created, so
            // the exception text comes from a new DI.GetLastError object and GC.Collect below runs
            // only after a successful add.
            if (newMessage.Add() != 0)
                throw new System.Exception(new DI.GetLastError().Description);

            GC.Collect();
        }

        public static void SendInternalMessage(string toUser, string subject, string message, BoMsgPriorities priority, 
            BoObjectTypes relatedObjectType, string relatedObjectCode)
        {
            var newMessage = (Messages)DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oMessages);

            newMessage.Subject = subject;
            newMessage.MessageText = message;
            newMessage.Priority = priority;

            newMessage.Recipients.UserCode = toUser;
            newMessage.Recipients.SendInternal = BoYesNoEnum.tYES;

            newMessage.Recipients.Add();

            // An unsupported type throws here, before newMessage.Add, so the message is not added;
            // oBARCodes is listed only to reach the same throw as default.
            switch (relatedObjectType)
            {
                case BoObjectTypes.oBusinessPartners:
                    BusinessPartners businessPartner = DI.B1BusinessObjects.BusinessPartners.GetByKey(relatedObjectCode);
                    newMessage.AddDataColumn("Businesspartner", businessPartner.CardName, relatedObjectType, relatedObjectCode);
                    break;
                case BoObjectTypes.oItems:
                    Items item = DI.B1BusinessObjects.Items.GetByKey(relatedObjectCode);
                    newMessage.AddDataColumn("Item", item.ItemName, relatedObjectType, relatedObjectCode);
                    break;
                case BoObjectTypes.oBARCodes:
                default:
                    throw new Exception("The business-object-type was not supported by this method yet");
            }

            if (newMessage.Add() != 0)
                throw new System.Exception(new DI.GetLastError().Description);

            GC.Collect();
        }
    }
}

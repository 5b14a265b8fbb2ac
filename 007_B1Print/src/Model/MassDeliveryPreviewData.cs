/*
 * Holds one row of preview data for a mass delivery. The document entry, number, and business
 * partner code and name are fixed at construction. The other properties are grouped by the kind of
 * object they describe and are filled in afterwards by whoever builds the row, so for any one row
 * most of them stay unset.
 */
using System;

namespace B1Print.Model
{
  public class MassDeliveryPreviewData
  {
    public int DocEntry { get; private set; }
    public int DocNum { get; private set; }
    public string BpCardCode { get; private set; }
    public string BpName { get; private set; }

    //Documents:
    public DateTime DocumentsDocDate { get; set; }
    public DateTime DocumentsDocDueDate { get; set; }
    public double DocumentsDocTotal { get; set; }

    //SalesOpportunity:
    public DateTime SalesOpportunityOpenDate { get; set; }
    public string SalesOpportunityName { get; set; }

    //ServiceCall:
    public string ServiceCallSubject { get; set; }

    //ServiceContract:
    public string ServiceContractDescription { get; set; }

    //KnowledgeBase:
    public string KnowledgeBaseSymptom { get; set; }
    public string KnowledgeBaseSolution { get; set; }

    //Activity:
    public string ActivityRemarks { get; set; }

    //PickList:
    public DateTime PickListDate { get; set; }
    public string PickListPicker { get; set; }
    public string PickListStatus { get; set; }

    //InventoryTransfer:
    public DateTime InventoryTransferDocDueDate { get; set; }
    public DateTime InventoryTransferDocDate { get; set; }

    //BillOfMaterial
    public string BoMItemCode { get; set; }
    public string BoMItemName { get; set; }
    public string BoMType { get; set; }

    //InventoryGenEntry:
    public DateTime ProductionPostingDate { get; set; }
    public DateTime GoodReceiptAndIssueDocDate { get; set; }
    public DateTime GoodReceiptAndIssueDocDueDate { get; set; }

    /// <summary>
    /// Sets only the four identifying values; unset DateTime properties read as DateTime.MinValue,
    /// DocumentsDocTotal as 0 and strings as null.
    /// </summary>
    public MassDeliveryPreviewData(int docEntry, int docNum, string bpCode, string bpName)
    {
      DocEntry = docEntry;
      DocNum = docNum;
      BpCardCode = bpCode;
      BpName = bpName;
    }
  }
}

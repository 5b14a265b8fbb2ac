using System;
using SBO.Businesslogic;

namespace B1TimeTask.Model
{
    /// <summary>
    /// Sales Order Line
    /// </summary>
    public class SalesOrderLine
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SalesOrderLine class with the specified values
        /// </summary>
        /// <param name="docEntry">Sales Order DocEntry</param>
        /// <param name="price">Unit price on sales order line</param>
        /// <param name="lineNum">Sales Order line number</param>
        /// <param name="quantity">Quantity</param>
        /// <param name="openQuantity">Open quantity</param>
        /// <param name="itemCode">Sales Order item code</param>
        /// <param name="itemDescription">Sales Order item description</param>
        /// <param name="project">Sales order project</param>
        /// <param name="profitCenter1">Sales Order profit center 1</param>
        /// <param name="profitCenter2">Sales Order profit center 2</param>
        /// <param name="profitCenter3">Sales Order profit center 3</param>
        /// <param name="profitCenter4">Sales Order profit center 4</param>
        /// <param name="profitCenter5">Sales Order profit center 5</param>
        /// <param name="remark">Sales order line remark</param>
        /// <param name="lineIsOpen">Is the Sales order line open or closed</param>
        /// <param name="total">The total price of the sales order row</param>
        /// <param name="taskDocEntry">The task docEntry the item is configured to be sold on</param>
        /// <param name="headerCurrency">The header currency for the sales order</param>
        public SalesOrderLine(int docEntry, B1Price price, int lineNum, double quantity, double openQuantity,
                                            string itemCode, string itemDescription, string project,
                                            string profitCenter1, string profitCenter2, string profitCenter3,
                                            string profitCenter4, string profitCenter5, string remark,
                                            bool lineIsOpen, double total, int taskDocEntry, string headerCurrency)
        {
            // Constructor only copies values; no relation between Quantity, OpenQuantity, Price
            // and Total is checked or derived here.
            DocEntry = docEntry;
            Price = price;
            LineNum = lineNum;
            Quantity = quantity;
            OpenQuantity = openQuantity;
            ItemCode = itemCode;
            ItemDescription = itemDescription;
            Project = project;
            ProfitCenter1 = profitCenter1;
            ProfitCenter2 = profitCenter2;
            ProfitCenter3 = profitCenter3;
            ProfitCenter4 = profitCenter4;
            ProfitCenter5 = profitCenter5;
            Remark = remark;
            LineIsOpen = lineIsOpen;
            // Total is a plain double while Price is a B1Price, so Total carries no currency;
            // HeaderCurrency holds the document currency separately.
            Total = total;
            // TaskDocEntry links the line to a Task by its DocEntry, the same key Task uses for
            // equality.
            TaskDocEntry = taskDocEntry;
            HeaderCurrency = headerCurrency;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the unique identifier of the sales order
        /// </summary>
        /// <value>DocEntry</value>
        public int DocEntry { get; private set; }

        /// <summary>
        /// Gets the price of 1 unit on the sales order line
        /// </summary>
        /// <value>Unit price</value>
        public B1Price Price { get; private set; }

        /// <summary>
        /// Gets the sales order line number
        /// </summary>
        /// <value>Line number</value>
        public int LineNum { get; private set; }

        /// <summary>
        /// Gets the quantity
        /// </summary>
        /// <value>Quantity</value>
        public double Quantity { get; private set; }

        /// <summary>
        /// Gets the open quantity
        /// </summary>
        /// <value>Open quantity</value>
        public double OpenQuantity { get; private set; }

        /// <summary>
        /// Gets the item code on the sales order line
        /// </summary>
        /// <value>Item code</value>
        public string ItemCode { get; private set; }

        /// <summary>
        /// Gets the item description on the sales order line
        /// </summary>
        /// <value>Item description</value>
        public string ItemDescription { get; private set; }

        /// <summary>
        /// Gets the project
        /// </summary>
        /// <value>Project</value>
        public string Project { get; private set; }

        /// <summary>
        /// Gets profit center 1
        /// </summary>
        /// <value>Profit center 1</value>
        public string ProfitCenter1 { get; private set; }

        /// <summary>
        /// Gets profit center 2
        /// </summary>
        /// <value>Profit center 2</value>
        public string ProfitCenter2 { get; private set; }

        /// <summary>
        /// Gets profit center 3
        /// </summary>
        /// <value>Profit center 3</value>
        public string ProfitCenter3 { get; private set; }

        /// <summary>
        /// Gets profit center 4
        /// </summary>
        /// <value>Profit center 4</value>
        public string ProfitCenter4 { get; private set; }

        /// <summary>
        /// Gets profit center 5
        /// </summary>
        /// <value>Profit center 5</value>
        public string ProfitCenter5 { get; private set; }

        /// <summary>
        /// Gets or sets the remark
        /// </summary>
        /// <value>Remark</value>
        public string Remark { get; set; }

        /// <summary>
        /// Gets a value indicating whether the sales order line is open or closed
        /// </summary>
        /// <value>True/False</value>
        public bool LineIsOpen { get; private set; }

        /// <summary>
        /// Gets the total on the sales order line
        /// </summary>
        /// <value>Sales order line total</value>
        public double Total { get; private set; }

        /// <summary>
        /// Gets the taskDocEntry on the sales order line
        /// </summary>
        /// <value>Task doc entry</value>
        public int TaskDocEntry { get; private set; }

        /// <summary>
        /// Gets the header currency for the sales order
        /// </summary>
        public string HeaderCurrency { get; private set; }
        
        #endregion

        #region Methods
        
        #region ToString

        /// <summary>
        /// Converts sales Order line to string
        /// </summary>
        /// <returns>String representation of the sales order line</returns>
        public override string ToString()
        {
            // Identifies the line by document and line number only, which together locate one
            // sales order row.
            return string.Format("DocEntry: {0} - LineNum {1}", DocEntry, LineNum);
        }
        
        #endregion

        #endregion
    }
}

using System;

namespace SBO.Businesslogic.Model
{
    /// <summary>
    /// Model for USR0 
    /// </summary>
    public class Udf
    {
        /// <summary>
        /// Gets or sets the table id.
        /// </summary>
        /// <value>The table id.</value> 
        public string TableId { get; set; }
      
        /// <summary>
        /// Gets or sets the field id.
        /// </summary>
        /// <value>The field id.</value> 
        public int FieldId { get; set; }
      
        /// <summary>
        /// Gets or sets the alias id.
        /// </summary>
        /// <value>The alias id.</value> 
        public string AliasId { get; set; }
      
        /// <summary>
        /// Gets or sets the descr.
        /// </summary>
        /// <value>The descr.</value> 
        public string Descr { get; set; }
      
        /// <summary>
        /// Gets or sets the type id.
        /// </summary>
        /// <value>The type id.</value> 
        public string TypeId { get; set; }
      
        /// <summary>
        /// Gets or sets the type of the edit.
        /// </summary>
        /// <value>The type of the edit.</value> 
        public string EditType { get; set; }
      
        /// <summary>
        /// Gets or sets the size id.
        /// </summary>
        /// <value>The size id.</value> 
        public int SizeId { get; set; }
      
        /// <summary>
        /// Gets or sets the size of the edit.
        /// </summary>
        /// <value>The size of the edit.</value> 
        public int EditSize { get; set; }
      
        /// <summary>
        /// Gets or sets the DFLT.
        /// </summary>
        /// <value>The DFLT.</value> 
        public string Dflt { get; set; }
      
        /// <summary>
        /// Gets or sets a value indicating whether [not null].
        /// </summary>
        /// <value><c>true</c> if [not null]; otherwise, <c>false</c>.</value> 
        public bool NotNull { get; set; }
      
        /// <summary>
        /// Gets or sets a value indicating whether [index id].
        /// </summary>
        /// <value><c>true</c> if [index id]; otherwise, <c>false</c>.</value> 
        public bool IndexId { get; set; }
      
        /// <summary>
        /// Gets or sets the R table.
        /// </summary>
        /// <value>The R table.</value> 
        public string RTable { get; set; }
      
        /// <summary>
        /// Gets or sets the R field.
        /// </summary>
        /// <value>The R field.</value> 
        public int RField { get; set; }
      
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value> 
        public string Action { get; set; }
      
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Udf"/> is sys.
        /// </summary>
        /// <value><c>true</c> if sys; otherwise, <c>false</c>.</value> 
        public bool Sys { get; set; }
        /// <summary>
        /// Gets or sets the DFLT date.
        /// </summary>
        /// <value>The DFLT date.</value> 
        public DateTime DfltDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Udf" /> class.
        /// </summary>
        /// <param name="tableId">The table id.</param>
        /// <param name="fieldId">The field id.</param>
        /// <param name="aliasId">The alias id.</param>
        /// <param name="descr">The descr.</param>
        /// <param name="typeId">The type id.</param>
        /// <param name="editType">Type of the edit.</param>
        /// <param name="sizeId">The size id.</param>
        /// <param name="editSize">Size of the edit.</param>
        /// <param name="dflt">The DFLT.</param>
        /// <param name="notNull">if set to <c>true</c> [not null].</param>
        /// <param name="indexId">if set to <c>true</c> [index id].</param>
        /// <param name="rTable">The R table.</param>
        /// <param name="rField">The R field.</param>
        /// <param name="action">The action.</param>
        /// <param name="sys">if set to <c>true</c> [sys].</param>
        /// <param name="dfltDate">The DFLT date.</param>
        public Udf(string tableId, int fieldId, string aliasId, string descr, string typeId, string editType, int sizeId, int editSize, string dflt, bool notNull, bool indexId, string rTable, int rField, string action, bool sys, DateTime dfltDate)
        {
            // All values are stored as given, with no checks or defaults.
            TableId = tableId;
            FieldId = fieldId;
            AliasId = aliasId;
            Descr = descr;
            TypeId = typeId;
            EditType = editType;
            SizeId = sizeId;
            EditSize = editSize;
            Dflt = dflt;
            NotNull = notNull;
            IndexId = indexId;
            RTable = rTable;
            RField = rField;
            Action = action;
            Sys = sys;
            DfltDate = dfltDate;
        }
    }
}

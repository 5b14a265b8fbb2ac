using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// A collection of all the <see cref="B1Form"/> <see cref="B1DBDatasource"/> DBDataSources
    /// </summary>
    public class DbDatasourceCollection
    {
        /// <summary>
        /// All calls read the form's DBDataSources live; this class holds no list of its own.
        /// </summary>
        private readonly B1Form _b1Form;
        public DbDatasourceCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        /// <summary>
        /// Adds the specified table name.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>B1DBDatasource.</returns>
        public B1DBDatasource Add(string tableName)
        {
            try
            {
                // Any failure, whatever its cause, becomes a DbDataSourceException naming the
                // table.
                return new B1DBDatasource(_b1Form.InnerFormDbDataSources.Add(tableName));
            }
            catch
            {
                throw new DbDataSourceException(tableName);
            }
        }

        /// <summary>
        /// Adds a range of DBDataSources to the form
        /// </summary>
        public void AddRange(params string[] tableNames)
        {
            // The first failure stops the loop. Tables added before it remain on the form.
            foreach (var tableName in tableNames)
            {
                Add(tableName);
            }
        }

        /// <summary>
        /// Gets a <see cref="B1DBDatasource"/> representing the <see cref="SAPbouiCOM.DBDataSource"/> with 
        /// the specified tableName match
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>B1DBDatasource.</returns>
        /// <exception cref="DbDataSourceException"></exception>
        public B1DBDatasource this[string tableName]
        {
            get
            {
                try
                {
                    // Each access returns a new wrapper. An unknown table name raises
                    // DbDataSourceException.
                    return new B1DBDatasource(_b1Form.InnerFormDbDataSources.Item(tableName));
                }
                catch
                {
                    throw new DbDataSourceException(tableName);
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="B1DBDatasource"/> representing the <see cref="SAPbouiCOM.DBDataSource"/> the collection
        /// at the specified index
        /// </summary>
        /// <param name="index">The index of the collection.</param>
        /// <returns>B1DBDatasource.</returns>
        /// <exception cref="DbDataSourceException"></exception>
        public B1DBDatasource this[int index]
        {
            get
            {
                try
                {
                    return new B1DBDatasource(_b1Form.InnerFormDbDataSources.Item(index));
                }
                catch
                {
                    // An invalid index raises DbDataSourceException carrying the index.
                    throw new DbDataSourceException(index);
                }
            }
        }

        public int Count
        {
            get { return _b1Form.InnerFormDbDataSources.Count; }
        }
    }
}

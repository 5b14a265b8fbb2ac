/*
 * Wraps the columns of a B1 grid. The grid's column collection is fetched once on first use and
 * then reused. Each indexer call wraps the found column in a new B1GridColumn. A failed lookup is
 * rethrown as a plain Exception that carries the UID or index and the original message, but not
 * the original exception.
 */
using System;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.UI.FormItemCollections
{
        public class GridColumnCollection
        {
            /// <summary>
            /// Creates a new instance
            /// </summary>
            /// <param name="innerGrid"></param>
            public GridColumnCollection(Grid innerGrid)
            {
                _innerGrid = innerGrid;
            }


            protected GridColumns InnerColumns
            {
                get
                {
                    // Lazy cache: the first access reads InnerGrid.Columns, and later accesses
                    // return the same object.
                    if (_innerColumns == null)
                        _innerColumns = InnerGrid.Columns;

                    return _innerColumns;
                }
            }

            public Grid InnerGrid { get { return _innerGrid; } }

            /// <summary>
            /// Returns a GridColumn element by specifying a string as index.
            /// </summary>
            public B1GridColumn this[string colUid]
            {
                get
                {
                    try
                    {
                        // A new wrapper is created per call, so two reads of the same UID give two
                        // different B1GridColumn objects.
                        return new B1GridColumn(InnerColumns.Item(colUid));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error getting GridColumn with UID: " + colUid + " (" + ex.Message + ")");
                    }
                }
            }

            /// <summary>
            /// Returns a GridColumn element by specifying a index.
            /// </summary>
            public B1GridColumn this[int index]
            {
                get
                {
                    try
                    {
                        return new B1GridColumn(InnerColumns.Item(index));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error getting GridColumn with Index: " + index + " (" + ex.Message + ")");
                    }
                }
            }

            /// <summary>
            /// Returns the number of items inside this colleection
            /// </summary>
            public int Count
            {
                // Reading Count also triggers the lazy column fetch.
                get { return InnerColumns.Count; }
            }

            private readonly Grid _innerGrid;
            private GridColumns _innerColumns;
        }
}

/*
 * Turns mapping attributes on a class and its properties into reflection maps and builds SELECT
 * text from them. The class attribute gives the header table, field maps give the column list, and
 * subtable maps give the lines table and the column its rows are matched on. BuildHeaderSql
 * selects header columns; BuildLineSql then selects line columns for rows whose match column holds
 * a key of an already filled results dictionary, so header results must exist before line SQL is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using SBO.Businesslogic;

namespace SBO
{
    public class ObjectGeneratorHelper
    {
        /// <summary>
        /// Returns the Uid of the first attribute declared on the class itself (inherit is false)
        /// whose Type equals identifierType. A class with several such attributes only yields the
        /// first one reflection reports. With none, an ApplicationException naming the wanted type
        /// is thrown.
        /// </summary>
        internal static B1ClassIdentiferInformation GetInformationFromClassAttribute(Type type, B1ClassIdentifierType identifierType)
        {
            foreach (B1ClassIdentifier b1ClassIdentifier in type.GetCustomAttributes(typeof(B1ClassIdentifier), false).Cast<B1ClassIdentifier>().Where(b1ClassIdentifier => b1ClassIdentifier.Type == identifierType))
            {
                return new B1ClassIdentiferInformation(b1ClassIdentifier.Uid);
            }
            // Did not find a B1ClassIdentiferInformation with required identifierType
            throw new ApplicationException("Class of object passed did not have the required B1ClassIdentifier Attribute with type " + identifierType);
        }

        /// <summary>
        /// Maps the declared property type by exact comparison, so int? hits NullableInteger, not
        /// Integer. Enums are caught because every enum type has System.Enum as its direct base; a
        /// nullable enum has a different base and, like any unlisted type, falls through to Object.
        /// </summary>
        public static B1ValueType GetTypeOfProperty(System.Reflection.PropertyInfo property)
        {
            if (property.PropertyType == typeof(string))
                return B1ValueType.String;

            if (property.PropertyType == typeof(int))
                return B1ValueType.Integer;

            if (property.PropertyType == typeof(double))
                return B1ValueType.Double;

            if (property.PropertyType == typeof(System.DateTime))
                return B1ValueType.DateTime;

            if (property.PropertyType == typeof(bool))
                return B1ValueType.Boolean;

            if (property.PropertyType == typeof(B1Time))
                return B1ValueType.B1Time;

            if (property.PropertyType == typeof(int?))
                return B1ValueType.NullableInteger;

            if (property.PropertyType == typeof(double?))
                return B1ValueType.NullableDouble;

            if (property.PropertyType == typeof(System.DateTime?))
                return B1ValueType.NullableDateTime;

            if (property.PropertyType == typeof(bool?))
                return B1ValueType.NullableBoolean;

            if (property.PropertyType.BaseType != null && property.PropertyType.BaseType == typeof(Enum))
                return B1ValueType.Enum;

            return B1ValueType.Object;
        }

        /// <summary>
        /// Yields one PropertyMap per matching attribute, so a public property with two attributes
        /// of identifierType appears twice and one without any is skipped. The value type is worked
        /// out once here so later code needs no type checks.
        /// </summary>
        internal static List<PropertyMap> GetB1PropertyIdentiferMap(Type type, B1PropertyIdentifierType identifierType)
        {
            var fieldSqlMap = new List<PropertyMap>();
            var propertyInfos = type.GetProperties();
            foreach (var propertyInfo in propertyInfos)
            {
                var customAttributes = propertyInfo.GetCustomAttributes(typeof(B1PropertyIdentifier), true);
                var source = customAttributes.Cast<B1PropertyIdentifier>();
                foreach (B1PropertyIdentifier b1PropertyIdentifier in source.Where(x => x.Type == identifierType))
                {
                    fieldSqlMap.Add(new PropertyMap(propertyInfo, GetTypeOfProperty(propertyInfo), b1PropertyIdentifier));

                }
            }
            return fieldSqlMap;
        }


        internal class B1ClassIdentiferInformation
        {
            public B1ClassIdentiferInformation(string uid)
            {
                this.Uid = uid;
            }

            public string Uid { get; private set; }
        }

        internal class B1PropertyInformation
        {
            public B1PropertyInformation(String uid, B1PropertyIdentifier propertyIdentifier)
            {
                this.Uid = uid;
                this.PropertyIdentifier = propertyIdentifier;
            }

            public String Uid { get; set; }

            public B1PropertyIdentifier PropertyIdentifier { get; set; }
        }

        /// <summary>
        /// Pairs a property with its resolved value type and the attribute that mapped it; only
        /// PropertyInfo stays settable after construction.
        /// </summary>
        internal class PropertyMap
        {
            public PropertyMap(PropertyInfo propertyInfo, B1ValueType valueType, B1PropertyIdentifier propertyIdentifier)
            {
                this.PropertyInfo = propertyInfo;
                this.ValueType = valueType;
                this.PropertyIdentifier = propertyIdentifier;
            }

            public PropertyInfo PropertyInfo { get; set; }
            public B1ValueType ValueType { get; private set; }
            public B1PropertyIdentifier PropertyIdentifier { get; private set; }
        }

        /// <summary>
        /// Flattened B1SubTable mapping: the property, the lines table uid, its value type and both
        /// match uids.
        /// </summary>
        internal class SubTablePropertyMap
        {
            public SubTablePropertyMap(PropertyInfo propertyInfo, string uid, B1ValueType valueType, string headerPropertyUidToMatch, string linesPropertyUidToMatch)
            {
                this.PropertyInfo = propertyInfo;
                this.Uid = uid;
                this.ValueType = valueType;
                this.HeaderPropertyUidToMatch = headerPropertyUidToMatch;
                this.LinesPropertyUidToMatch = linesPropertyUidToMatch;
            }

            public PropertyInfo PropertyInfo { get; set; }
            public string Uid { get; private set; }
            public string HeaderPropertyUidToMatch { get; private set; }
            public string LinesPropertyUidToMatch { get; private set; }
            public B1ValueType ValueType { get; private set; }
        }

        /// <summary>
        /// Works like GetB1PropertyIdentiferMap for SubTable attributes only, copying each
        /// attribute's header and lines match uids into a SubTablePropertyMap.
        /// </summary>
        internal static List<SubTablePropertyMap> GetB1PropertySubTableMap(Type type)
        {
            var subTableMap = new List<SubTablePropertyMap>();
            var propertyInfos = type.GetProperties();
            foreach (var propertyInfo in propertyInfos)
            {
                var customAttributes = propertyInfo.GetCustomAttributes(typeof(B1PropertyIdentifier), true);
                var source = customAttributes.Cast<B1PropertyIdentifier>();
                foreach (B1SubTable b1PropertyIdentifier in source.Where(x => x.Type == B1PropertyIdentifierType.SubTable))
                {
                    // The match uids are read by property name; renaming either property on
                    // B1SubTable makes GetProperty return null and this line throw.
                    var headerPropertyUidToMatch = (string)b1PropertyIdentifier.GetType().GetProperty("HeaderPropertyUidToMatch").GetValue(b1PropertyIdentifier, null);
                    var linesPropertyUidToMatch = (string)b1PropertyIdentifier.GetType().GetProperty("LinesPropertyUidToMatch").GetValue(b1PropertyIdentifier, null);
                    subTableMap.Add(new SubTablePropertyMap(propertyInfo, b1PropertyIdentifier.Uid, GetTypeOfProperty(propertyInfo), headerPropertyUidToMatch, linesPropertyUidToMatch));
                }
            }
            return subTableMap;
        }

        /// <summary>
        /// Produces SELECT [T].[A], [T].[B] FROM [T] with T from the class uid and columns in field
        /// map order. whereCondition is appended verbatim after the trailing space, so it has to
        /// supply any WHERE keyword itself.
        /// </summary>
        internal static StringBuilder BuildHeaderSql(string whereCondition, IEnumerable<PropertyMap> fieldPropertyMap, B1ClassIdentiferInformation b1ClassIdentiferInformation)
        {
            var sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.AppendFormat("SELECT ");
            foreach (var fieldMap in fieldPropertyMap)
            {
                sqlStringBuilder.AppendFormat("[{0}].",b1ClassIdentiferInformation.Uid);
                sqlStringBuilder.AppendFormat("[{0}], ", fieldMap.PropertyIdentifier.Uid);
            }
            // Every column ends in ", "; removing one character at Length - 2 drops the final
            // comma and keeps the space, so "[T].[B], " becomes "[T].[B] ".
            sqlStringBuilder.Remove(sqlStringBuilder.Length - 2, 1);
            sqlStringBuilder.AppendFormat(" FROM [{0}] ", b1ClassIdentiferInformation.Uid);
            if (!string.IsNullOrEmpty(whereCondition))
            {
                sqlStringBuilder.AppendFormat(whereCondition);
            }

            return sqlStringBuilder;
        }

        /// <summary>
        /// Only the keys of results are used, so line rows are fetched for the headers already
        /// loaded. Table and column prefix both come from the subtable map's Uid.
        /// </summary>
        internal static StringBuilder BuildLineSql<T>(Dictionary<string, T> results, IEnumerable<PropertyMap> linesFieldPropertyMap, SubTablePropertyMap subTableMap)
        {
            var sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.AppendFormat("SELECT ");
            foreach (var fieldMap in linesFieldPropertyMap)
            {
                sqlStringBuilder.AppendFormat("[{0}].", subTableMap.Uid);
                sqlStringBuilder.AppendFormat("[{0}], ", fieldMap.PropertyIdentifier.Uid);
            }
            sqlStringBuilder.Remove(sqlStringBuilder.Length - 2, 1);
            sqlStringBuilder.AppendFormat(" FROM [{0}] ", subTableMap.Uid);

            // Each key becomes a Unicode literal with single quotes doubled: keys A1 and O'B give
            // N'A1',N'O''B'.
            var codes = string.Join(",", results.Keys.Select(x => string.Format("N'{0}'", x.Replace("'", "''"))).ToArray());
            // Rows are matched on LinesPropertyUidToMatch; HeaderPropertyUidToMatch is not read
            // here, so the result keys must already hold the header values compared with that
            // column.
            sqlStringBuilder.AppendFormat(" WHERE [{0}].[{1}] IN ({2})", subTableMap.Uid, subTableMap.LinesPropertyUidToMatch, codes);
            return sqlStringBuilder;
        }

    }
}

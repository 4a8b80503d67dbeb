/*
 * Builds parameterised SELECT, INSERT and UPDATE text for a type from its public properties, and
 * caches one SqlCmdSyntax per type, table, key field and key flag. Init returns the cached syntax
 * or creates it. The Generate methods then fill an IDbCommand with one parameter per field, read
 * from an object by reflection and named "@" plus the property name, matching the placeholders in
 * the text. SqlCmdSyntax.SkipFieldName decides, for both the text and the parameters, whether the
 * key field is left out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Quavilor.Shared.Apps.Tools
{
    public static class SqlCmdGenerator
    {
        /// <summary>
        /// Drops the trailing ", " left by the build loops. On an empty string Substring throws, so
        /// at least one field must remain after skipping for the INSERT values list.
        /// </summary>
        private static string clearLastComma(string source)
        {
            return source.Substring(0, source.Length - 2);
        }

        private static Dictionary<string, SqlCmdSyntax> _dictCommands = new Dictionary<string, SqlCmdSyntax>();

        private static SqlCmdSyntax CreateCmdSyntax(Type type,
                                              string tableName,
                                              string keyFieldName,
                                              bool useKeyNameInSyntax)
        {
            var syntax = new SqlCmdSyntax()
            {
                Type = type,
                Properties = new Dictionary<string, PropertyInfo>(),
                TableName = tableName,
                KeyFieldName = keyFieldName,
                UseKeyNameInSyntax = useKeyNameInSyntax,
            };

            syntax.Select = "SELECT ";
            syntax.Insert = "INSERT INTO " + syntax.TableName + "(";
            syntax.Update = "UPDATE " + syntax.TableName + " SET ";

            string values = string.Empty;
            syntax.FieldNames = new List<string>();

            // GetProperties also returns public static properties, so a static SqlCmdSyntax
            // property such as DtoStoreOption's is excluded by name.
            foreach (var propInfo in syntax.Type.GetProperties())
            {
                if (propInfo.Name != nameof(SqlCmdSyntax))
                {
                    syntax.FieldNames.Add(propInfo.Name);
                    syntax.Properties[propInfo.Name] = propInfo;
                }
            }

            // Example with fields IdOwner and Value listed in that order, table options, key
            // IdOwner and flag true: nothing is skipped. This gives INSERT INTO options(IdOwner,
            // Value) VALUES (@IdOwner, @Value) and UPDATE options SET IdOwner = @IdOwner, Value =
            // @Value WHERE IdOwner = @IdOwner. With the flag false, IdOwner leaves both lists but
            // stays in the WHERE.
            foreach (string fName in syntax.FieldNames)
            {
                syntax.Select += fName + ", ";

                if (!syntax.SkipFieldName(fName))
                {
                    values += GetParamName(fName) + ", ";
                    syntax.Insert += fName + ", ";
                    syntax.Update += fName + " = " + GetParamName(fName) + ", ";
                }
            }

            syntax.Select = clearLastComma(syntax.Select) + " FROM " + syntax.TableName;
            // SelectByKey ends with "= " and is completed by SelectWithKey.
            syntax.SelectByKey = syntax.Select + " WHERE " + syntax.KeyFieldName + " = ";
            syntax.Insert = clearLastComma(syntax.Insert) + ") VALUES (" + clearLastComma(values) + ")";
            syntax.Update = clearLastComma(syntax.Update) + " WHERE " + syntax.KeyFieldName + " = " + GetParamName(syntax.KeyFieldName);
            return syntax;
        }

        private static string GetParamName(string propertyName)
        {
            return "@" + propertyName;
        }

        private static SqlCmdSyntax GetCmdSyntax(string key)
        {
            SqlCmdSyntax syntax = null;
            _dictCommands.TryGetValue(key, out syntax);

            return syntax;
        }

        public static SqlCmdSyntax Init(object obj,
                                          string tableName,
                                          string keyFieldName,
                                          bool useKeyNameInSyntax)
        {
            Type type = obj.GetType();
            // Example key for DtoStoreOption: its full type name followed by
            // |options|IdOwner|True.
            string key = type.FullName + "|" + tableName + "|" + keyFieldName + "|" + useKeyNameInSyntax;

            SqlCmdSyntax syntax = GetCmdSyntax(key);

            if (syntax == null)
            {
                syntax = CreateCmdSyntax(type, tableName, keyFieldName, useKeyNameInSyntax);
                _dictCommands[key] = syntax;
            }

            return syntax;
        }

        private static void createParameter(IDbCommand cmd, SqlCmdSyntax syntax, string field, object obj)
        {
            IDbDataParameter param = cmd.CreateParameter();
            param.ParameterName = GetParamName(field);
            // Throws KeyNotFoundException when field is not a collected property name, such as a
            // key field name that matches no property.
            param.Value = syntax.Properties[field].GetValue(obj);
            cmd.Parameters.Add(param);
        }

        public static void GenerateInsertParameters(IDbCommand cmd, SqlCmdSyntax syntax, object obj)
        {
            cmd.Parameters.Clear();

            foreach (string fName in syntax.FieldNames)
            {
                if (!syntax.SkipFieldName(fName))
                {
                    createParameter(cmd, syntax, fName, obj);
                }
            }
        }

        public static void GenerateUpdateParameters(IDbCommand cmd, SqlCmdSyntax syntax, object obj)
        {
            GenerateInsertParameters(cmd, syntax, obj);

            // With the flag true, the insert loop already added the key's parameter. With it
            // false, the loop skipped the key, so it is added here for the WHERE placeholder.
            if (!syntax.UseKeyNameInSyntax)
            {
                createParameter(cmd, syntax, syntax.KeyFieldName, obj);
            }
        }
    }

    public class SqlCmdSyntax
    {
        public bool UseKeyNameInSyntax { get; set; }

        public string KeyFieldName { get; set; }

        public string TableName { get; set; }

        public Type Type { get; set; }

        public Dictionary<string, PropertyInfo> Properties { get; set; }

        public List<string> FieldNames { get; set; }

        public string Select { get; set; }

        public string SelectByKey { get; set; }

        public string Insert { get; set; }

        public string Update { get; set; }

        public bool SkipFieldName(string fieldName)
        {
            return fieldName == KeyFieldName && !UseKeyNameInSyntax;
        }

        /// <summary>
        /// The integer is appended as text, so key 5 gives "... WHERE IdOwner = 5".
        /// </summary>
        public string SelectWithKey(int key)
        {
            return SelectByKey + key;
        }
    }
}

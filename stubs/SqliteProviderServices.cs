// Stand-in: the Entity Framework 6 provider for SQLite through Mono.Data.Sqlite, only as far as this site uses it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.SqlServer;
using System.Linq;
using Mono.Data.Sqlite;

namespace CustomForm.Stubs
{
    public class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // The manifest token is fixed and ignores the connection, where a provider normally
            // derives it from the connected store.
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // Reuses the SQL Server manifest, so store types and functions follow SQL Server
            // rather than a SQLite-specific set.
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        /// <summary>
        /// The file exists once anything has opened it, so the database counts as existing once it holds a table.
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return Convert.ToInt64(Run(connection, "SELECT COUNT(*) FROM sqlite_master")) > 0;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            Run(connection, DbCreateDatabaseScript(null, storeItemCollection));
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return string.Concat(storeItemCollection.GetItems<EntityContainer>().SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()).Select(set =>
                "CREATE TABLE " + Table(set) + " (" + string.Join(", ", set.ElementType.Properties.Select(p =>
                    Quote(p.Name) + " " + p.TypeUsage.EdmType.Name.Replace("(max)", "") + (p.Nullable ? "" : " NOT NULL"))) +
                ", PRIMARY KEY (" + string.Join(", ", set.ElementType.KeyMembers.Select(m => Quote(m.Name))) + "));\n"));
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new SqliteCommand();
            foreach (var parameter in commandTree.Parameters)
            {
                command.Parameters.Add(new SqliteParameter(parameter.Key));
            }
            var insert = commandTree as DbInsertCommandTree;
            // Only insert and query command trees are translated; update, delete and function
            // trees fail the cast to DbQueryCommandTree, whereas EF6 passes every command tree
            // kind to a provider.
            command.CommandText = insert == null ? Sql(((DbQueryCommandTree)commandTree).Query, command)
                : "INSERT INTO " + Table(((DbScanExpression)insert.Target.Expression).Target)
                    + " (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name)))
                    + ") VALUES (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(c => Sql(c.Value, command))) + ")";
            return CreateCommandDefinition(command);
        }

        static object Run(DbConnection connection, string sql)
        {
            bool closed = connection.State == ConnectionState.Closed;
            if (closed)
            {
                connection.Open();
            }
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
            finally
            {
                if (closed)
                {
                    connection.Close();
                }
            }
        }

        static string Sql(DbExpression e, SqliteCommand command)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return "SELECT * FROM " + Table(scan.Target);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(filter.Input, command) + " WHERE " + Sql(filter.Predicate, command);
                case DbSortExpression sort:
                    return "SELECT * FROM " + From(sort.Input, command) + OrderBy(sort.SortOrder, command);
                case DbSkipExpression skip:
                    return "SELECT * FROM " + From(skip.Input, command) + OrderBy(skip.SortOrder, command)
                        + " LIMIT -1 OFFSET " + Sql(skip.Count, command);
                case DbLimitExpression limit:
                    return "SELECT * FROM (" + Sql(limit.Argument, command) + ") LIMIT " + Sql(limit.Limit, command);
                case DbProjectExpression project:
                    var row = (DbNewInstanceExpression)project.Projection;
                    return "SELECT " + Columns(row.ResultType, row.Arguments.Select(a => Sql(a, command)))
                        + " FROM " + From(project.Input, command);
                case DbGroupByExpression group:
                    var keys = group.Keys.Select(k => Sql(k, command)).ToList();
                    var aggregates = group.Aggregates.Cast<DbFunctionAggregate>().Select(a => a.Function.Name + "(" + Sql(a.Arguments[0], command) + ")");
                    return "SELECT " + Columns(((CollectionType)group.ResultType.EdmType).TypeUsage, keys.Concat(aggregates))
                        + " FROM " + From(group.Input.Expression.BindAs(group.Input.VariableName), command) + (keys.Any() ? " GROUP BY " + string.Join(", ", keys) : "");
                case DbPropertyExpression property:
                    return Sql(property.Instance, command) + "." + Quote(property.Property.Name);
                case DbVariableReferenceExpression variable:
                    return Quote(variable.VariableName);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    var value = new SqliteParameter("@c" + command.Parameters.Count, constant.Value);
                    command.Parameters.Add(value);
                    return value.ParameterName;
                case DbComparisonExpression equals when e.ExpressionKind == DbExpressionKind.Equals:
                    return "(" + Sql(equals.Left, command) + " = " + Sql(equals.Right, command) + ")";
            }
            // Any expression kind not matched above throws. Only scans, filters, sorts, skip,
            // limit, row projections, grouping with function aggregates, equality comparisons,
            // properties, variables, parameters and constants translate.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        static string From(DbExpressionBinding input, SqliteCommand command)
        {
            return "(" + Sql(input.Expression, command) + ") AS " + Quote(input.VariableName);
        }

        static string OrderBy(IList<DbSortClause> keys, SqliteCommand command)
        {
            return " ORDER BY " + string.Join(", ", keys.Select(k => Sql(k.Expression, command) + (k.Ascending ? "" : " DESC")));
        }

        static string Columns(TypeUsage row, IEnumerable<string> values)
        {
            return string.Join(", ", values.Zip(((RowType)row.EdmType).Properties, (v, p) => v + " AS " + Quote(p.Name)));
        }

        static string Table(EntitySetBase set)
        {
            return Quote(((EntitySet)set).Table ?? set.Name);
        }

        static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}

/*
 * Creates the SQLite database schema as an Entity Framework Core migration. Up calls CreateTable
 * sixteen times and then CreateIndex twenty-six times on a MigrationBuilder, which turns these
 * steps into SQL when the migration is applied. Tables are created in dependency order: the seven
 * tables without foreign keys come first, and every table named as a principal by a foreign key
 * exists before the table that refers to it. Deletes then follow the declared actions. Connections
 * cascade to data sources, and data sources cascade to column definitions and triggers. Layouts
 * cascade to their encode variables, external functions and encode links, while a trigger blocks
 * deletion of its layout.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using solreVex.Data.System;

#nullable disable

namespace solreVex.Data.System.Migrations.SQLite
{
    public partial class EncodeDefinitions : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each Id here and in the other tables carries the Sqlite:Autoincrement annotation,
            // which the SQLite provider emits as INTEGER PRIMARY KEY AUTOINCREMENT, so ids of
            // deleted rows are not handed out again. The datetime() defaults produce the current
            // UTC time as 'YYYY-MM-DD HH:MM:SS' text, and they apply only when an insert leaves
            // the column out.
            migrationBuilder.CreateTable(
                name: "DataConnections",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreateDate = table.Column<DateTime>(nullable: false, defaultValueSql: "datetime()"),
                    ModifyDate = table.Column<DateTime>(nullable: false, defaultValueSql: "datetime()"),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    Provider = table.Column<int>(nullable: false, defaultValue: 0),
                    ConnectionString = table.Column<string>(maxLength: 1024, nullable: false),
                    Hidden = table.Column<bool>(nullable: false, defaultValue: false)
                },
                constraints: table =>
                {
                    // DataConnections is the principal for DataSources, so it has to be in place
                    // before that table is created further down.
                    table.PrimaryKey("PK_DataConnections", x => x.Id);
                });

            // Definition is required text with no length cap in the model; this table is
            // referenced by both EncodeVariables and PrintLayoutEncodes.
            migrationBuilder.CreateTable(
                name: "EncodeDefinitions",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    Definition = table.Column<string>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EncodeDefinitions", x => x.Id);
                });

            // HardwareDefinitions declares no database defaults, so every insert must supply
            // CreateDate, ModifyDate, IsDefault and IsDeactivated. SQLite ignores declared lengths
            // such as 255 or 5000, so those limits hold only in the model, not in the stored
            // column.
            migrationBuilder.CreateTable(
                name: "HardwareDefinitions",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreateDate = table.Column<DateTime>(nullable: false),
                    ModifyDate = table.Column<DateTime>(nullable: false),
                    Name = table.Column<string>(maxLength: 255, nullable: false),
                    Machine = table.Column<string>(maxLength: 255, nullable: false),
                    Settings = table.Column<string>(maxLength: 5000, nullable: false),
                    IsDefault = table.Column<bool>(nullable: false),
                    IsDeactivated = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HardwareDefinitions", x => x.Id);
                });

            // Apart from TimeStamp and JobNo, every PrintProtocol column is nullable, and the
            // table has no foreign keys. PrintLayout and PrinterName are plain text, so log rows
            // are not tied to rows in PrintLayouts and stay when a layout is deleted or renamed.
            migrationBuilder.CreateTable(
                name: "PrintProtocol",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    TimeStamp = table.Column<DateTime>(nullable: false),
                    JobNo = table.Column<int>(nullable: false),
                    Message = table.Column<string>(nullable: true),
                    Level = table.Column<string>(maxLength: 128, nullable: true),
                    Exception = table.Column<string>(nullable: true),
                    HostName = table.Column<string>(maxLength: 128, nullable: true),
                    UserName = table.Column<string>(maxLength: 128, nullable: true),
                    PrinterName = table.Column<string>(maxLength: 128, nullable: true),
                    PrintLayout = table.Column<string>(maxLength: 128, nullable: true),
                    DataSource = table.Column<string>(maxLength: 64, nullable: true),
                    PrimaryKeys = table.Column<string>(maxLength: 512, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrintProtocol", x => x.Id);
                });

            // When an insert omits both timestamps, datetime() fills them, so a new worker row
            // starts with LastSeen at its insert time, like CreateDate.
            migrationBuilder.CreateTable(
                name: "ServiceWorkers",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(maxLength: 256, nullable: false),
                    IsActive = table.Column<bool>(nullable: false),
                    CreateDate = table.Column<DateTime>(nullable: false, defaultValueSql: "datetime()"),
                    LastSeen = table.Column<DateTime>(nullable: false, defaultValueSql: "datetime()")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ServiceWorkers", x => x.Id);
                });

            // Settings keeps one row per Name, enforced by IX_Settings_Name. Values holds up to
            // 2048 characters of text in the model, and the timestamps have no default, so the
            // caller must set them.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreateDate = table.Column<DateTime>(nullable: false),
                    ModifyDate = table.Column<DateTime>(nullable: false),
                    Name = table.Column<string>(maxLength: 128, nullable: false),
                    Values = table.Column<string>(maxLength: 2048, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Settings", x => x.Id);
                });

            // UserRoles must exist before Users, whose required RoleId points here; Claims is
            // stored as text.
            migrationBuilder.CreateTable(
                name: "UserRoles",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    Claims = table.Column<string>(maxLength: 2048, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserRoles", x => x.Id);
                });

            // DataSources is the first dependent table, which is why it follows the seven tables
            // without foreign keys: its required DataConnectionId needs DataConnections. QueryText
            // and FilterConditionText are nullable, and IsReadOnly defaults to false.
            migrationBuilder.CreateTable(
                name: "DataSources",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    TableName = table.Column<string>(maxLength: 64, nullable: false),
                    TableSchema = table.Column<string>(maxLength: 64, nullable: false),
                    IsReadOnly = table.Column<bool>(nullable: false, defaultValue: false),
                    QueryText = table.Column<string>(maxLength: 2048, nullable: true),
                    FilterConditionText = table.Column<string>(maxLength: 1024, nullable: true),
                    DataConnectionId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DataSources", x => x.Id);
                    // With Cascade, deleting a connection deletes its data sources, and that
                    // delete carries on to the sources' column definitions and print triggers.
                    // Layouts bound to those sources get their DataSourceId set to NULL instead.
                    // SQLite applies these actions only while foreign-key enforcement is on for
                    // the connection.
                    table.ForeignKey(
                        name: "FK_DataSources_DataConnections_DataConnectionId",
                        column: x => x.DataConnectionId,
                        principalTable: "DataConnections",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Users follows UserRoles because RoleId is a required foreign key; PasswordHash is a
            // required text column.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RoleId = table.Column<int>(nullable: false),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    PasswordHash = table.Column<string>(maxLength: 512, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Users", x => x.Id);
                    // Cascade means that deleting a role also deletes every user assigned to it,
                    // instead of refusing the delete.
                    table.ForeignKey(
                        name: "FK_Users_UserRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "UserRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ColumnDefinitions is created after DataSources because of its DataSourceId key.
            // Defaults cover rows inserted with only the required columns: inserting EntityName,
            // ColumnName, ColumnTypeName and DataSourceId alone yields ColIndex 1, Function 0,
            // UseForSearch 1, MaxLength NULL, and IsRequired, IsPrimaryKey, IsReadOnly, IsHidden
            // and Ignore all 0.
            migrationBuilder.CreateTable(
                name: "ColumnDefinitions",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    EntityName = table.Column<string>(maxLength: 64, nullable: false),
                    ColumnName = table.Column<string>(maxLength: 64, nullable: false),
                    AliasName = table.Column<string>(maxLength: 64, nullable: true),
                    ColumnTypeName = table.Column<string>(maxLength: 64, nullable: false),
                    ColIndex = table.Column<byte>(nullable: false, defaultValue: (byte)1)
                        .Annotation("Sqlite:Autoincrement", true),
                    Function = table.Column<int>(nullable: false, defaultValue: 0),
                    MaxLength = table.Column<int>(nullable: true),
                    IsRequired = table.Column<bool>(nullable: false, defaultValue: false),
                    IsPrimaryKey = table.Column<bool>(nullable: false, defaultValue: false),
                    IsReadOnly = table.Column<bool>(nullable: false, defaultValue: false),
                    IsHidden = table.Column<bool>(nullable: false, defaultValue: false),
                    Ignore = table.Column<bool>(nullable: false, defaultValue: false),
                    DataSourceId = table.Column<int>(nullable: false),
                    UseForSearch = table.Column<bool>(nullable: false, defaultValue: true),
                    CustomFormat = table.Column<string>(maxLength: 128, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ColumnDefinitions", x => x.Id);
                    // Column definitions belong to exactly one data source and are deleted
                    // together with it.
                    table.ForeignKey(
                        name: "FK_ColumnDefinitions_DataSources_DataSourceId",
                        column: x => x.DataSourceId,
                        principalTable: "DataSources",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Data is a required byte array, which SQLite stores as a BLOB. DataSourceId is
            // nullable, so a layout can exist without a source. Hidden has no default here, unlike
            // in DataConnections.
            migrationBuilder.CreateTable(
                name: "PrintLayouts",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreateDate = table.Column<DateTime>(nullable: false),
                    ModifyDate = table.Column<DateTime>(nullable: false),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    Data = table.Column<byte[]>(nullable: false),
                    Description = table.Column<string>(maxLength: 256, nullable: true),
                    Category = table.Column<string>(maxLength: 64, nullable: true),
                    Hidden = table.Column<bool>(nullable: false),
                    DataSourceId = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrintLayouts", x => x.Id);
                    // SetNull works only because DataSourceId is nullable: deleting a data source
                    // keeps its layouts and clears their link. For example, a layout with
                    // DataSourceId 3 reads NULL after source 3 is deleted.
                    table.ForeignKey(
                        name: "FK_PrintLayouts_DataSources_DataSourceId",
                        column: x => x.DataSourceId,
                        principalTable: "DataSources",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // Both foreign keys are required, so EncodeVariables must come after EncodeDefinitions
            // and PrintLayouts; FieldValue is its only nullable column.
            migrationBuilder.CreateTable(
                name: "EncodeVariables",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PrintLayoutId = table.Column<int>(nullable: false),
                    EncodeDefinitionId = table.Column<int>(nullable: false),
                    FieldName = table.Column<string>(maxLength: 128, nullable: false),
                    FieldType = table.Column<string>(maxLength: 128, nullable: false),
                    FieldValue = table.Column<string>(maxLength: 1024, nullable: true),
                    IsFixedData = table.Column<bool>(nullable: false),
                    InputDataType = table.Column<int>(nullable: false),
                    ReverseInput = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EncodeVariables", x => x.Id);
                    // Deleting an encode definition removes every variable row that refers to it.
                    table.ForeignKey(
                        name: "FK_EncodeVariables_EncodeDefinitions_EncodeDefinitionId",
                        column: x => x.EncodeDefinitionId,
                        principalTable: "EncodeDefinitions",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a layout also removes its variables, so a variable row disappears
                    // when either of its two parents is deleted.
                    table.ForeignKey(
                        name: "FK_EncodeVariables_PrintLayouts_PrintLayoutId",
                        column: x => x.PrintLayoutId,
                        principalTable: "PrintLayouts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ExternalFunctions may hang off a layout through the nullable PrintLayoutId. Target
            // defaults to 0, and Assembly is required text of up to 1024 characters in the model.
            migrationBuilder.CreateTable(
                name: "ExternalFunctions",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    Target = table.Column<int>(nullable: false, defaultValue: 0),
                    Assembly = table.Column<string>(maxLength: 1024, nullable: false),
                    PrintLayoutId = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ExternalFunctions", x => x.Id);
                    // Because the key is nullable, layout deletes leave functions with
                    // PrintLayoutId NULL untouched. Functions tied to the deleted layout are
                    // removed, together with their mappings.
                    table.ForeignKey(
                        name: "FK_ExternalFunctions_PrintLayouts_PrintLayoutId",
                        column: x => x.PrintLayoutId,
                        principalTable: "PrintLayouts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PrintLayoutEncodes is a pure link table between layouts and encode definitions, with
            // no Id of its own and its column types spelled out as INTEGER.
            migrationBuilder.CreateTable(
                name: "PrintLayoutEncodes",
                columns: table => new
                {
                    PrintLayoutId = table.Column<int>(type: "INTEGER", nullable: false),
                    EncodeDefinitionId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key makes each (PrintLayoutId, EncodeDefinitionId) pair
                    // unique, so linking layout 5 to definition 2 a second time fails on insert.
                    // Its leading PrintLayoutId also serves lookups by layout, which is why only
                    // EncodeDefinitionId gets a separate index below.
                    table.PrimaryKey("PK_PrintLayoutEncodes", x => new { x.PrintLayoutId, x.EncodeDefinitionId });
                    table.ForeignKey(
                        name: "FK_PrintLayoutEncodes_EncodeDefinitions_EncodeDefinitionId",
                        column: x => x.EncodeDefinitionId,
                        principalTable: "EncodeDefinitions",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting either side removes the link row and leaves the row on the other
                    // side in place.
                    table.ForeignKey(
                        name: "FK_PrintLayoutEncodes_PrintLayouts_PrintLayoutId",
                        column: x => x.PrintLayoutId,
                        principalTable: "PrintLayouts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PrintTriggers ties a required data source to an optional layout, so it must follow
            // both DataSources and PrintLayouts. LastExecution, CreateDate and ModifyDate have no
            // defaults and must be set on insert.
            migrationBuilder.CreateTable(
                name: "PrintTriggers",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Active = table.Column<bool>(nullable: false),
                    CreateDate = table.Column<DateTime>(nullable: false),
                    ModifyDate = table.Column<DateTime>(nullable: false),
                    DataSourceId = table.Column<int>(nullable: false),
                    TriggerCondition = table.Column<string>(maxLength: 1024, nullable: true),
                    PrintLayoutId = table.Column<int>(nullable: true),
                    ServiceWorker = table.Column<string>(maxLength: 256, nullable: true),
                    PrinterName = table.Column<string>(maxLength: 512, nullable: true),
                    ContinueOnError = table.Column<bool>(nullable: false),
                    ResetTrigger = table.Column<bool>(nullable: false),
                    PollingIntervall = table.Column<int>(nullable: false),
                    Name = table.Column<string>(maxLength: 128, nullable: false),
                    LastExecution = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrintTriggers", x => x.Id);
                    // Triggers are deleted together with their data source, including when a
                    // connection delete cascades down to that source.
                    table.ForeignKey(
                        name: "FK_PrintTriggers_DataSources_DataSourceId",
                        column: x => x.DataSourceId,
                        principalTable: "DataSources",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict makes SQLite reject deleting a layout while any trigger still
                    // points to it. A layout referenced by trigger 7 cannot be removed until that
                    // trigger is deleted or its PrintLayoutId is set to NULL, unlike the layout's
                    // other dependents, which cascade.
                    table.ForeignKey(
                        name: "FK_PrintTriggers_PrintLayouts_PrintLayoutId",
                        column: x => x.PrintLayoutId,
                        principalTable: "PrintLayouts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // ExternalFunctionMapping comes last because it depends on ExternalFunctions, which in
            // turn depends on PrintLayouts.
            migrationBuilder.CreateTable(
                name: "ExternalFunctionMapping",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(maxLength: 256, nullable: false),
                    Type = table.Column<int>(nullable: false),
                    Value = table.Column<string>(maxLength: 1024, nullable: true),
                    ExternalFunctionId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ExternalFunctionMapping", x => x.Id);
                    // Mappings go with their external function, so a layout delete cascades two
                    // levels: from layout to function, and from function to mapping.
                    table.ForeignKey(
                        name: "FK_ExternalFunctionMapping_ExternalFunctions_ExternalFunctionId",
                        column: x => x.ExternalFunctionId,
                        principalTable: "ExternalFunctions",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Within one data source, each AliasName may appear only once. AliasName is nullable,
            // and SQLite treats NULLs as distinct in unique indexes, so many columns of the same
            // source may have no alias.
            migrationBuilder.CreateIndex(
                name: "IX_ColumnDefinitions_DataSourceId_AliasName",
                table: "ColumnDefinitions",
                columns: new[] { "DataSourceId", "AliasName" },
                unique: true);

            // Column names are unique per data source, but the same ColumnName, such as Id, may
            // repeat across sources 1 and 2. Because DataSourceId leads this index, it also covers
            // foreign-key lookups, so ColumnDefinitions gets no single-column index on
            // DataSourceId.
            migrationBuilder.CreateIndex(
                name: "IX_ColumnDefinitions_DataSourceId_ColumnName",
                table: "ColumnDefinitions",
                columns: new[] { "DataSourceId", "ColumnName" },
                unique: true);

            // This unique index uses SQLite's default binary collation, so names that differ only
            // in case, such as Main and main, are both accepted.
            migrationBuilder.CreateIndex(
                name: "IX_DataConnections_Name",
                table: "DataConnections",
                column: "Name",
                unique: true);

            // The foreign key needs its own index because the composite unique index below starts
            // with TableName and cannot serve lookups by DataConnectionId alone.
            migrationBuilder.CreateIndex(
                name: "IX_DataSources_DataConnectionId",
                table: "DataSources",
                column: "DataConnectionId");

            // A table and schema pair may be registered once per connection, so connections 1 and
            // 2 may each hold one row for the same TableSchema and TableName.
            migrationBuilder.CreateIndex(
                name: "IX_DataSources_TableName_TableSchema_DataConnectionId",
                table: "DataSources",
                columns: new[] { "TableName", "TableSchema", "DataConnectionId" },
                unique: true);

            // Encode definition names are unique across the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_EncodeDefinitions_Name",
                table: "EncodeDefinitions",
                column: "Name",
                unique: true);

            // This index serves the foreign key that is searched when an encode definition is
            // deleted and its variables are cascaded.
            migrationBuilder.CreateIndex(
                name: "IX_EncodeVariables_EncodeDefinitionId",
                table: "EncodeVariables",
                column: "EncodeDefinitionId");

            // Field names are unique per layout, and because PrintLayoutId leads, this index also
            // serves the layout foreign key without a separate index.
            migrationBuilder.CreateIndex(
                name: "IX_EncodeVariables_PrintLayoutId_FieldName",
                table: "EncodeVariables",
                columns: new[] { "PrintLayoutId", "FieldName" },
                unique: true);

            // The unique index below begins with Name, so the foreign key gets its own index here.
            migrationBuilder.CreateIndex(
                name: "IX_ExternalFunctionMapping_ExternalFunctionId",
                table: "ExternalFunctionMapping",
                column: "ExternalFunctionId");

            // A mapping name may appear only once per external function but may repeat across
            // different functions.
            migrationBuilder.CreateIndex(
                name: "IX_ExternalFunctionMapping_Name_ExternalFunctionId",
                table: "ExternalFunctionMapping",
                columns: new[] { "Name", "ExternalFunctionId" },
                unique: true);

            // External function names are unique over the whole table, not per layout, and this
            // includes functions with no layout.
            migrationBuilder.CreateIndex(
                name: "IX_ExternalFunctions_Name",
                table: "ExternalFunctions",
                column: "Name",
                unique: true);

            // This is a non-unique index on the nullable layout key; rows holding NULL are indexed
            // too but never match a layout id.
            migrationBuilder.CreateIndex(
                name: "IX_ExternalFunctions_PrintLayoutId",
                table: "ExternalFunctions",
                column: "PrintLayoutId");

            // The same hardware Name may exist on several machines, but only once per Machine.
            migrationBuilder.CreateIndex(
                name: "IX_HardwareDefinitions_Name_Machine",
                table: "HardwareDefinitions",
                columns: new[] { "Name", "Machine" },
                unique: true);

            // This index covers lookups by definition, which the composite primary key cannot
            // serve because it is led by PrintLayoutId.
            migrationBuilder.CreateIndex(
                name: "IX_PrintLayoutEncodes_EncodeDefinitionId",
                table: "PrintLayoutEncodes",
                column: "EncodeDefinitionId");

            // This index serves the nullable source link and is searched when SetNull clears it on
            // a source delete.
            migrationBuilder.CreateIndex(
                name: "IX_PrintLayouts_DataSourceId",
                table: "PrintLayouts",
                column: "DataSourceId");

            // Layout names are unique across all layouts, whether or not a layout has a data
            // source.
            migrationBuilder.CreateIndex(
                name: "IX_PrintLayouts_Name",
                table: "PrintLayouts",
                column: "Name",
                unique: true);

            // PrintProtocol indexes are non-unique and speed up lookups by layout name, which is a
            // text column here, not a foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_PrintProtocol_PrintLayout",
                table: "PrintProtocol",
                column: "PrintLayout");

            // This is a non-unique index on the printer name text, so any number of log rows per
            // printer is allowed.
            migrationBuilder.CreateIndex(
                name: "IX_PrintProtocol_PrinterName",
                table: "PrintProtocol",
                column: "PrinterName");

            // This index serves the trigger's required data-source key, which is searched when a
            // source delete cascades.
            migrationBuilder.CreateIndex(
                name: "IX_PrintTriggers_DataSourceId",
                table: "PrintTriggers",
                column: "DataSourceId");

            // Trigger names are unique across all data sources.
            migrationBuilder.CreateIndex(
                name: "IX_PrintTriggers_Name",
                table: "PrintTriggers",
                column: "Name",
                unique: true);

            // This index serves the layout key that the Restrict rule checks whenever a layout is
            // deleted.
            migrationBuilder.CreateIndex(
                name: "IX_PrintTriggers_PrintLayoutId",
                table: "PrintTriggers",
                column: "PrintLayoutId");

            // Two service workers with the same Name cannot both be registered.
            migrationBuilder.CreateIndex(
                name: "IX_ServiceWorkers_Name",
                table: "ServiceWorkers",
                column: "Name",
                unique: true);

            // Settings can hold only one row per Name.
            migrationBuilder.CreateIndex(
                name: "IX_Settings_Name",
                table: "Settings",
                column: "Name",
                unique: true);

            // Role names are unique, compared case-sensitively.
            migrationBuilder.CreateIndex(
                name: "IX_UserRoles_Name",
                table: "UserRoles",
                column: "Name",
                unique: true);

            // User names are unique under SQLite's default binary comparison, so Admin and admin
            // count as different users.
            migrationBuilder.CreateIndex(
                name: "IX_Users_Name",
                table: "Users",
                column: "Name",
                unique: true);

            // This foreign-key index for Users.RoleId is searched when a role delete cascades to
            // its users.
            migrationBuilder.CreateIndex(
                name: "IX_Users_RoleId",
                table: "Users",
                column: "RoleId");
        }
    }
}

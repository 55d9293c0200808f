#pragma warning disable 1591

using Microsoft.EntityFrameworkCore;

namespace solreVex.Data.System.Migrations.SqlServer
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::solreVex.Data.System.SqlServerSystemDb))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20250226140845_TriggerResetFlag")]
    partial class TriggerResetFlag
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(global::Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            global::Microsoft.EntityFrameworkCore.SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ApplicationSetting", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("CreateDate"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("ModifyDate"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(128), "nvarchar(128)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Values")
                            .IsRequired()
                            .HasMaxLength(2048), "nvarchar(2048)");

                    b.HasKey("Id");

                    b.HasIndex("Name")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "Settings");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ColumnDefinition", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("AliasName")
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<byte>(
                        b.Property<byte>("ColIndex")
                            .ValueGeneratedOnAdd(), "tinyint")
                        .HasDefaultValue((byte)1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("ColumnName")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("ColumnTypeName")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("CustomFormat")
                            .HasMaxLength(128), "nvarchar(128)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("DataSourceId"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("EntityName")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Function")
                            .ValueGeneratedOnAdd(), "int")
                        .HasDefaultValue(0);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("Ignore")
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(false);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("IsHidden")
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(false);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("IsPrimaryKey")
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(false);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("IsReadOnly")
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(false);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("IsRequired")
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(false);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int?>(
                        b.Property<int?>("MaxLength"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool?>(
                        b.Property<bool?>("UseForSearch")
                            .IsRequired()
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(true);

                    b.HasKey("Id");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalIndexBuilderExtensions.HasFilter(
                        b.HasIndex("DataSourceId", "AliasName")
                            .IsUnique(),
                        "[AliasName] IS NOT NULL");

                    b.HasIndex("DataSourceId", "ColumnName")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "ColumnDefinitions");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.DataConnection", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("ConnectionString")
                            .IsRequired()
                            .HasMaxLength(1024), "nvarchar(1024)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("CreateDate")
                            .ValueGeneratedOnAdd(), "datetime2")
                        .HasDefaultValueSql("GETDATE()");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("Hidden")
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(false);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("ModifyDate")
                            .ValueGeneratedOnAdd(), "datetime2")
                        .HasDefaultValueSql("GETDATE()");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Provider")
                            .ValueGeneratedOnAdd(), "int")
                        .HasDefaultValue(1);

                    b.HasKey("Id");

                    b.HasIndex("Name")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "DataConnections");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.DataSource", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("DataConnectionId"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("IsReadOnly")
                            .ValueGeneratedOnAdd(), "bit")
                        .HasDefaultValue(false);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("QueryText")
                            .HasMaxLength(2048), "nvarchar(2048)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("TableName")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("TableSchema")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    b.HasKey("Id");

                    b.HasIndex("DataConnectionId");

                    b.HasIndex("TableName", "TableSchema", "DataConnectionId")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "DataSources");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ExternalFunction", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Assembly")
                            .IsRequired()
                            .HasMaxLength(1024), "nvarchar(1024)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("PrintLayoutId"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Target")
                            .ValueGeneratedOnAdd(), "int")
                        .HasDefaultValue(0);

                    b.HasKey("Id");

                    b.HasIndex("Name")
                        .IsUnique();

                    b.HasIndex("PrintLayoutId");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "ExternalFunctions");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ExternalFunctionMapping", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("ExternalFunctionId"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(256), "nvarchar(256)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Type"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Value")
                            .HasMaxLength(1024), "nvarchar(1024)");

                    b.HasKey("Id");

                    b.HasIndex("ExternalFunctionId");

                    b.HasIndex("Name", "ExternalFunctionId")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "ExternalFunctionMapping");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.PrintLayout", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Category")
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("CreateDate"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<byte[]>(
                        b.Property<byte[]>("Data")
                            .IsRequired(), "varbinary(max)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int?>(
                        b.Property<int?>("DataSourceId"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("FeedCardBeforePrint"), "bit");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("Hidden"), "bit");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("ModifyDate"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("PrintDelay"), "int");

                    b.HasKey("Id");

                    b.HasIndex("DataSourceId");

                    b.HasIndex("Name")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "PrintLayouts");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.PrintLogEntry", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("DataSource")
                            .HasMaxLength(64), "nvarchar(64)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Exception"), "nvarchar(max)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("HostName")
                            .HasMaxLength(128), "nvarchar(128)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Level")
                            .HasMaxLength(128), "nvarchar(128)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Message"), "nvarchar(max)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("PrimaryKeys")
                            .HasMaxLength(512), "nvarchar(512)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("PrintLayout")
                            .HasMaxLength(128), "nvarchar(128)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("PrinterName")
                            .HasMaxLength(128), "nvarchar(128)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("TimeStamp"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("UserName")
                            .HasMaxLength(128), "nvarchar(128)");

                    b.HasKey("Id");

                    b.HasIndex("PrintLayout");

                    b.HasIndex("PrinterName");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "PrintProtocol");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.PrintTrigger", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("Active"), "bit");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("ContinueOnError"), "bit");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("CreateDate"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("DataSourceId"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("LastExecution"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("ModifyDate"), "datetime2");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(128), "nvarchar(128)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("PollingIntervall"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int?>(
                        b.Property<int?>("PrintLayoutId"), "int");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("PrinterName")
                            .HasMaxLength(512), "nvarchar(512)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("ResetTrigger"), "bit");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("ServiceWorker")
                            .HasMaxLength(256), "nvarchar(256)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("TriggerCondition")
                            .HasMaxLength(1024), "nvarchar(1024)");

                    b.HasKey("Id");

                    b.HasIndex("DataSourceId");

                    b.HasIndex("Name")
                        .IsUnique();

                    b.HasIndex("PrintLayoutId");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "PrintTriggers");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ServiceWorker", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("CreateDate")
                            .ValueGeneratedOnAdd(), "datetime2")
                        .HasDefaultValueSql("GETDATE()");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("HostName")
                            .IsRequired()
                            .HasMaxLength(256), "nvarchar(256)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<bool>(
                        b.Property<bool>("IsActive"), "bit");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<global::System.DateTime>(
                        b.Property<global::System.DateTime>("LastSeen")
                            .ValueGeneratedOnAdd(), "datetime2")
                        .HasDefaultValueSql("GETDATE()");

                    b.HasKey("Id");

                    b.HasIndex("HostName")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "ServiceWorkers");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.UserRole", b =>
                {
                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<int>(
                        b.Property<int>("Id")
                            .ValueGeneratedOnAdd(), "int");

                    global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions.UseIdentityColumn<int>(b.Property<int>("Id"), 1L, 1);

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Claims")
                            .IsRequired()
                            .HasMaxLength(2048), "nvarchar(2048)");

                    _ = global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(
                        b.Property<string>("Name")
                            .IsRequired()
                            .HasMaxLength(64), "nvarchar(64)");

                    b.HasKey("Id");

                    b.HasIndex("Name")
                        .IsUnique();

                    _ = global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(b, "UserRole");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ColumnDefinition", b =>
                {
                    _ = b.HasOne("solreVex.solreVex.Shared.Models.DataSource", "DataSource")
                        .WithMany("Columns")
                        .HasForeignKey("DataSourceId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("DataSource");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.DataSource", b =>
                {
                    _ = b.HasOne("solreVex.solreVex.Shared.Models.DataConnection", "DataConnection")
                        .WithMany("DataSources")
                        .HasForeignKey("DataConnectionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("DataConnection");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ExternalFunction", b =>
                {
                    _ = b.HasOne("solreVex.solreVex.Shared.Models.PrintLayout", "PrintLayout")
                        .WithMany("ExternalFunctions")
                        .HasForeignKey("PrintLayoutId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("PrintLayout");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ExternalFunctionMapping", b =>
                {
                    _ = b.HasOne("solreVex.solreVex.Shared.Models.ExternalFunction", null)
                        .WithMany("Variables")
                        .HasForeignKey("ExternalFunctionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.PrintLayout", b =>
                {
                    _ = b.HasOne("solreVex.solreVex.Shared.Models.DataSource", "DataSource")
                        .WithMany()
                        .HasForeignKey("DataSourceId")
                        .OnDelete(DeleteBehavior.SetNull);

                    b.Navigation("DataSource");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.PrintTrigger", b =>
                {
                    _ = b.HasOne("solreVex.solreVex.Shared.Models.DataSource", "DataSource")
                        .WithMany()
                        .HasForeignKey("DataSourceId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    _ = b.HasOne("solreVex.solreVex.Shared.Models.PrintLayout", "PrintLayout")
                        .WithMany()
                        .HasForeignKey("PrintLayoutId");

                    b.Navigation("DataSource");

                    b.Navigation("PrintLayout");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.DataConnection", b =>
                {
                    b.Navigation("DataSources");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.DataSource", b =>
                {
                    b.Navigation("Columns");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.ExternalFunction", b =>
                {
                    b.Navigation("Variables");
                });

            modelBuilder.Entity("solreVex.solreVex.Shared.Models.PrintLayout", b =>
                {
                    b.Navigation("ExternalFunctions");
                });
#pragma warning restore 612, 618
        }
    }
}

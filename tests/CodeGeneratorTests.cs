/*
 * Exercises the DBML layer and the mapping builder without a host. Model is parsed through Load,
 * then written back, copied with defaults filled in or nulled out, or turned into a
 * DatabaseMapping. One shared model covers inheritance, an association, an insert function bound
 * by id and a composable function whose result type refers to the table's type, so reference
 * resolution is checked too. Each copy test also confirms that the source Database is left
 * unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using LannoTo.CodeGenerator;
using LannoTo.CodeGenerator.Mapping;
using LannoTo.CodeGenerator.ObjectModel;
using Xunit;

public class CodeGeneratorTests
{
    const string Model =
@"<Database Name=""Shop"" Class=""ShopDataContext"" EntityNamespace=""Shop.Data"" AccessModifier=""Internal"" Serialization=""Unidirectional"" Framework=""NHibernate"" ShowSql=""true"" CommandTimeout=""30"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Connection Mode=""AppSettings"" SettingsObjectName=""Settings"" SettingsPropertyName=""ShopConnectionString"" Provider=""System.Data.SqlClient"" />
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"" InheritanceCode=""C"" IsInheritanceDefault=""true"" Lazy=""false"">
      <Column Name=""CustomerID"" Member=""Id"" Storage=""_Id"" Type=""System.Int32"" DbType=""Int NOT NULL IDENTITY"" IsPrimaryKey=""true"" IsDbGenerated=""true"" AutoSync=""OnInsert"" />
      <Column Name=""Kind"" Member=""Kind"" Type=""System.String"" CanBeNull=""true"" UpdateCheck=""Never"" IsDiscriminator=""true"" />
      <Association Name=""Customer_Order"" Member=""Orders"" Type=""Order"" ThisKey=""Id"" OtherKey=""CustomerId"" TableName=""Orders"" CollectionType=""list"" Lazy=""extra"" Cascade=""all"" />
      <Type Name=""Company"" InheritanceCode=""B"">
        <Column Name=""VatNo"" Member=""VatNo"" Type=""System.String"" CanBeNull=""true"" />
      </Type>
    </Type>
    <InsertFunction FunctionId=""FunctionId1"">
      <Argument Parameter=""kind"" Member=""Kind"" Version=""Current"" />
      <Return Member=""Id"" />
    </InsertFunction>
  </Table>
  <Function Id=""FunctionId1"" Name=""dbo.InsertCustomer"" Method=""InsertCustomer"">
    <Parameter Name=""kind"" Parameter=""kind"" Type=""System.String"" DbType=""NVarChar(10)"" />
    <Parameter Name=""id"" Parameter=""id"" Type=""System.Int32"" Direction=""InOut"" />
    <Return Type=""System.Int32"" />
  </Function>
  <Function Id=""FunctionId2"" Name=""dbo.CustomersByKind"" Method=""CustomersByKind"" IsComposable=""true"">
    <ElementType IdRef=""Customer"" />
  </Function>
</Database>";

    static Database Load(string text)
    {
        // The text is encoded as UTF-8 bytes because Dbml.FromStream reads a stream rather than a
        // string.
        return Dbml.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(text)));
    }

    [Fact]
    public void DbmlReadAndWrittenBackKeepsTheContent()
    {
        Database db = Load(Model);
        string text = Dbml.ToText(db, Encoding.UTF8);

        Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", text);
        // Model has no XML declaration, but ToText writes one, so only the text from "<Database"
        // onward is compared as an element tree. The full output is the failure message.
        Assert.True(XNode.DeepEquals(XElement.Parse(Model), XElement.Parse(text.Substring(text.IndexOf("<Database")))), text);
        // The shared nodes are the same objects after reading.
        Assert.Same(db.Functions[0], db.Tables[0].InsertFunction.MappedFunction);
        // The ElementType IdRef="Customer" resolves to the very Type object under the Customers
        // table, not to a copy.
        Assert.Same(db.Tables[0].Type, db.Functions[1].Types[0]);
    }

    [Fact]
    public void DbmlRejectsAnotherRoot()
    {
        // Only the DBML namespace is accepted on the root, and any other namespace raises
        // InvalidDataException even when the element name is right.
        Assert.Throws<InvalidDataException>(() => Load("<Database xmlns=\"urn:other\" />"));
    }

    [Fact]
    public void FilledInDefaultsNameWhatTheFileLeavesOutWithoutChangingTheOriginal()
    {
        Database db = Load(
@"<Database xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Orders""><Type><Column Name=""OrderID"" Type=""System.Int32"" /></Type></Table>
  <Function Name=""GetTotals""><Parameter Name=""year"" /><ElementType><Column Member=""Total"" Type=""System.Decimal"" /></ElementType><Return /></Function>
</Database>");

        // The filled values are derived from what is present. The type name is the table name
        // without its "dbo." schema, and a column's Member copies its Name. Method copies the
        // function Name, and a parameter's ParameterName copies its Name. An untyped parameter
        // becomes System.Object, the result type becomes Method + "Result", and a bare Return
        // becomes System.Int32.
        Database filled = Dbml.CopyWithFilledInDefaults(db);

        LannoTo.CodeGenerator.ObjectModel.Type type = filled.Tables[0].Type;
        Assert.Equal("Orders", type.Name);
        Assert.Equal("OrderID", type.Columns[0].Member);
        Function f = filled.Functions[0];
        Assert.Equal("GetTotals", f.Method);
        Assert.Equal("year", f.Parameters[0].ParameterName);
        Assert.Equal("System.Object", f.Parameters[0].Type);
        Assert.Equal("GetTotalsResult", f.Types[0].Name);
        Assert.Equal("Total", f.Types[0].Columns[0].Name);
        Assert.Equal("System.Int32", f.Return.Type);
        Assert.Null(db.Tables[0].Type.Name);
        Assert.Null(db.Tables[0].Type.Columns[0].Member);
    }

    [Fact]
    public void NulledOutDefaultsLeaveOutColumnNamesEqualToTheirMembers()
    {
        Database db = Load(Model);

        // A column Name is nulled only when it equals its Member, so "Kind" is dropped while
        // "CustomerID" (Member "Id") stays. The parameter "kind" keeps its ParameterName. The
        // copy's insert function still points at the copy's own Function.
        Database nulled = Dbml.CopyWithNulledOutDefaults(db);

        Assert.Null(nulled.Tables[0].Type.Columns[1].Name);
        Assert.Equal("CustomerID", nulled.Tables[0].Type.Columns[0].Name);
        Assert.Equal("kind", nulled.Functions[0].Parameters[0].ParameterName);
        Assert.Same(nulled.Functions[0], nulled.Tables[0].InsertFunction.MappedFunction);
        Assert.Equal("Kind", db.Tables[0].Type.Columns[1].Name);
    }

    [Fact]
    public void MappingOfAModelWithATableAnAssociationAndAFunction()
    {
        Database db = Dbml.CopyWithFilledInDefaults(Load(Model));
        // With Name cleared, DatabaseName falls back to the Class attribute "ShopDataContext".
        // Type names are qualified with EntityNamespace, as in "Shop.Data.Customer".
        db.Name = null;

        DatabaseMapping mapping = new GenerateMapping().CreateDbMapping(db, null);

        Assert.Equal("ShopDataContext", mapping.DatabaseName);
        TableMapping table = mapping.Tables.Single();
        Assert.Equal("dbo.Customers", table.TableName);
        Assert.Equal("Shop.Data.Customer", table.RowType.Name);
        Assert.True(table.RowType.IsInheritanceDefault);
        ColumnMapping id = (ColumnMapping)table.RowType.Members[0];
        Assert.True(id.IsPrimaryKey && id.IsDbGenerated);
        Assert.Equal(AutoSync.OnInsert, id.AutoSync);
        // UpdateCheck stays null when the file does not set it, even after defaults are filled in,
        // while the explicit "Never" on the second column is carried over.
        Assert.Null(id.UpdateCheck);
        Assert.Equal(UpdateCheck.Never, ((ColumnMapping)table.RowType.Members[1]).UpdateCheck);
        AssociationMapping association = (AssociationMapping)table.RowType.Members[2];
        Assert.Equal("Orders", association.MemberName);
        Assert.Equal("CustomerId", association.OtherKey);
        TypeMapping company = table.RowType.DerivedTypes.Single();
        Assert.Equal("Shop.Data.Company", company.Name);
        Assert.Same(table.RowType, company.BaseType);
        FunctionMapping insert = mapping.Functions[0];
        Assert.Equal("InsertCustomer", insert.MethodName);
        Assert.Equal(new[] { "kind", "id" }, insert.Parameters.Select(o => o.Name));
        Assert.NotNull(insert.FunReturn);
        Assert.True(mapping.Functions[1].IsComposable);
        // A result type's subtypes are listed with it, before it.
        Assert.Equal(new[] { "Shop.Data.Company", "Shop.Data.Customer" }, mapping.Functions[1].Types.Select(o => o.Name));
    }

    [Fact]
    public void MappingRejectsAnUpdateCheckOutsideTheNamedValues()
    {
        Database db = Dbml.CopyWithFilledInDefaults(Load(Model));
        // 7 is cast to the enum without being one of its named values, and CreateDbMapping rejects
        // it instead of passing it through.
        db.Tables[0].Type.Columns[0].UpdateCheck = (UpdateCheck)7;

        Assert.Throws<ArgumentOutOfRangeException>(() => new GenerateMapping().CreateDbMapping(db, null));
    }
}

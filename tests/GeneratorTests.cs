/*
 * Runs the C#, Visual Basic and NHibernate generators and the two validators on one DBML model: a
 * context, Customers and Orders related both ways, and a stored procedure returning Order rows.
 * Generated source is compiled with CodeDom, and the result is checked through the mapping the
 * target framework builds from it. That mapping is LINQ to SQL's MetaModel from attributes or a
 * .map file, or an NHibernate session factory from the .hbm.xml and configuration files. Validator
 * tests edit the model text with Replace before loading it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using LannoTo.CodeGenerator;
using LannoTo.CodeGenerator.ObjectModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The code generators and validators on a DBML model: a context with two related tables and
    /// a stored procedure.
    /// </summary>
    public class GeneratorTests
    {
        const string Model = @"<?xml version='1.0' encoding='utf-8'?>
<Database Name='Shop' Class='ShopDataContext' ContextNamespace='Shop' EntityNamespace='Shop.Entities' AssemblyName='Shop'
          xmlns='http://schemas.microsoft.com/linqtosql/dbml/2007'>
  <Connection Provider='System.Data.SqlClient' ConnectionString='Data Source=.;Initial Catalog=Shop' />
  <Table Name='dbo.Customers' Member='Customers'>
    <Type Name='Customer'>
      <Column Name='Id' Type='System.Int32' DbType='Int NOT NULL IDENTITY' IsPrimaryKey='true' IsDbGenerated='true' AutoSync='OnInsert' />
      <Column Name='Name' Type='System.String' DbType='NVarChar(50)' CanBeNull='true' />
      <Association Name='FK_Order_Customer' Member='Orders' Type='Order' ThisKey='Id' OtherKey='CustomerId' Cardinality='Many' />
    </Type>
  </Table>
  <Table Name='dbo.Orders' Member='Orders'>
    <Type Name='Order'>
      <Column Name='Id' Type='System.Int32' DbType='Int NOT NULL' IsPrimaryKey='true' />
      <Column Name='CustomerId' Type='System.Int32' DbType='Int' CanBeNull='true' />
      <Association Name='FK_Order_Customer' Member='Customer' Type='Customer' ThisKey='CustomerId' OtherKey='Id' IsForeignKey='true' Cardinality='One' />
    </Type>
  </Table>
  <Function Name='dbo.OrdersOf' Method='OrdersOf'>
    <Parameter Name='customer' Parameter='customer' Type='System.Int32' DbType='Int' />
    <ElementType IdRef='Order' />
  </Function>
</Database>";

        static Database Load(string dbml = Model)
        {
            // Every test works on the filled-in copy, so the generators and validators see names
            // such as Member and type names already derived.
            return Dbml.CopyWithFilledInDefaults(Dbml.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(dbml))));
        }

        static GenerateOptions Options(bool perClass = false, MappingType mapping = MappingType.Attribute, bool auto = false)
        {
            // The generators derive file names from ResultBaseFileName's base "Shop", which gives
            // "Shop.designer.cs", "Shop.code.<Class>.cs" and "Shop.map".
            return new GenerateOptions { ResultBaseFileName = Path.Combine(Path.GetTempPath(), "Shop.deco"), CodePerClassPerFile = perClass, MappingType = mapping, AutoImplementedProperties = auto };
        }

        static Assembly Compile(CodeDomProvider provider, IEnumerable<ResultFile> files, string output = null)
        {
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Data.dll", "System.Data.Linq.dll", "System.Configuration.dll", "System.Xml.dll" });
            // With no output path the assembly stays in memory. A path is needed when the assembly
            // must later be resolvable by name.
            parameters.GenerateInMemory = output == null;
            parameters.OutputAssembly = output;
            CompilerResults results = provider.CompileAssemblyFromSource(parameters, files.Where(f => f.IsSourceFile).Select(f => f.FileContent).ToArray());
            // Only errors fail the compile, and warnings are ignored. Each error's text appears in
            // the assertion message.
            Assert.Empty(results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));
            return results.CompiledAssembly;
        }

        static void AssertMapped(MetaModel model)
        {
            Assert.Equal(new[] { "dbo.Customers", "dbo.Orders" }, model.GetTables().Select(t => t.TableName).OrderBy(n => n));
            MetaAssociation orders = model.GetTables().Single(t => t.TableName == "dbo.Customers").RowType.Associations.Single();
            Assert.Equal("Order", orders.OtherType.Name);
            Assert.Equal("CustomerId", orders.OtherKey.Single().Name);
            // The Orders side is an EntitySet, so the association member must be deferred, meaning
            // it is loaded on access.
            Assert.True(orders.ThisMember.IsDeferred);
            Assert.Equal("Order", model.GetFunctions().Single(f => f.MappedName == "dbo.OrdersOf").ResultRowTypes.Single().Name);
        }

        [Fact]
        public void CSharpGeneratorWritesCompilingLinqCodeMappedByAttributes()
        {
            GenerationResult result = CodeGeneratorFactory.CreateCSharpGenerator().Generate(Load(), Options());
            // With default options everything, attribute mapping included, is written into one
            // primary source file.
            ResultFile primary = result.Files.Single();
            Assert.True(primary.IsPrimary);
            Assert.Contains("System.Data.Linq", result.Assemblies);
            System.Type context = Compile(new Microsoft.CSharp.CSharpCodeProvider(), result.Files).GetType("Shop.ShopDataContext");
            Assert.Equal(typeof(System.Data.Linq.DataContext), context.BaseType);
            AssertMapped(new AttributeMappingSource().GetModel(context));
        }

        [Fact]
        public void XmlMappingGoesToMapFileWithOneFilePerClassAndAutoProperties()
        {
            GenerationResult result = CodeGeneratorFactory.CreateCSharpGenerator().Generate(Load(), Options(true, MappingType.Xml, true));
            // One file per class plus the context file and a non-source map file means four files.
            // The default ordinal sort puts "Shop.code.*" before "Shop.designer.cs" before
            // "Shop.map".
            Assert.Equal(new[] { "Shop.code.Customer.cs", "Shop.code.Order.cs", "Shop.designer.cs", "Shop.map" }, result.Files.Select(f => f.FileName).OrderBy(n => n));
            ResultFile map = result.Files.Single(f => f.FileName == "Shop.map");
            Assert.False(map.IsSourceFile);
            Assert.DoesNotContain(result.Files, f => f.IsSourceFile && f.FileContent.Contains("Mapping.Column"));
            string order = result.Files.Single(f => f.FileName == "Shop.code.Order.cs").FileContent;
            Assert.Contains("get;", order);
            // Auto-implemented properties leave no "_Id" backing field in the class, and the
            // column mapping lives only in Shop.map.
            Assert.DoesNotContain("_Id", order);
            System.Type context = Compile(new Microsoft.CSharp.CSharpCodeProvider(), result.Files).GetType("Shop.ShopDataContext");
            AssertMapped(XmlMappingSource.FromXml(map.FileContent).GetModel(context));
        }

        [Fact]
        public void VisualBasicGeneratorWritesVisualBasic()
        {
            GenerationResult result = CodeGeneratorFactory.CreateVisualBasicGenerator().Generate(Load(), Options());
            ResultFile primary = result.Files.Single();
            Assert.Equal("Shop.designer.vb", primary.FileName);
            Assert.Contains("Inherits System.Data.Linq.DataContext", primary.FileContent);
            Assert.Contains("Public Property Orders() As System.Data.Linq.EntitySet(Of Order)", primary.FileContent);
            // Mono ships no VB compiler here (vbnc); the VB code is compiled where one is found.
            if (File.Exists("/usr/bin/vbnc") || Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Compile(new Microsoft.VisualBasic.VBCodeProvider(), result.Files);
            }
        }

        [Fact]
        public void NHibernateGeneratorWritesClassesMappingAndConfigurationThatNHibernateLoads()
        {
            GenerationResult result = CodeGeneratorFactory.CreateNhiberateCSharpGenerator().Generate(Load(), Options(mapping: MappingType.Xml));
            // An ordinal sort places lower-case "hibernate.cfg.xml" last, because 'h' (0x68) sorts
            // after 'S' (0x53). A culture-aware sort would not keep this order.
            Assert.Equal(new[] { "Customer.hbm.xml", "Order.hbm.xml", "Shop.designer.cs", "hibernate.cfg.xml" }, result.Files.Select(f => f.FileName).OrderBy(n => n, StringComparer.Ordinal));
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            // The assembly is written to disk under the name Shop.dll because NHibernate finds
            // mapped classes by assembly name rather than through the in-memory object.
            Assembly entities = Compile(new Microsoft.CSharp.CSharpCodeProvider(), result.Files, Path.Combine(directory, "Shop.dll"));
            // NHibernate's lazy proxies override members, so navigation properties must be
            // virtual.
            Assert.True(entities.GetType("Shop.Entities.Order").GetProperty("Customer").GetGetMethod().IsVirtual);
            // NHibernate's lookup of the "Shop" assembly is answered with the compiled one. The
            // handler is removed in finally so it cannot affect other tests.
            ResolveEventHandler resolve = (sender, e) => new AssemblyName(e.Name).Name == "Shop" ? entities : null;
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            try
            {
                var configuration = new NHibernate.Cfg.Configuration();
                configuration.Configure(new System.Xml.XmlTextReader(new StringReader(result.Files.Single(f => f.FileName == "hibernate.cfg.xml").FileContent)));
                // Setting hbm2ddl.keywords to "none" stops NHibernate from opening a connection to
                // read database keywords, so the factory builds without a database.
                configuration.SetProperty("hbm2ddl.keywords", "none");
                foreach (ResultFile mapping in result.Files.Where(f => f.FileName.EndsWith(".hbm.xml")))
                {
                    Assert.False(mapping.IsSourceFile);
                    configuration.AddXmlString(mapping.FileContent);
                }
                using (NHibernate.ISessionFactory factory = configuration.BuildSessionFactory())
                {
                    // The identifier Id is not among PropertyNames, and the remaining properties
                    // keep their column order, with the association Customer after CustomerId.
                    Assert.Equal(new[] { "CustomerId", "Customer" }, factory.GetClassMetadata("Shop.Entities.Order").PropertyNames);
                    Assert.True(factory.GetCollectionMetadata("Shop.Entities.Customer.Orders").IsLazy);
                }
            }
            finally
            {
                // The handler is removed even when an assertion above fails.
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
            }
            // The VB generator must likewise make the navigation property overridable, which is
            // the VB form of virtual.
            string vb = CodeGeneratorFactory.CreateNhiberateVisualBasicGenerator().Generate(Load(), Options()).Files.Single(f => f.IsPrimary).FileContent;
            Assert.Contains("Public Overridable Property Customer() As Customer", vb);
        }

        [Fact]
        public void ValidatorWarnsOnTheTableWithoutPrimaryKey()
        {
            // The pattern matches only where the PK attribute ends the tag. Customer's Id is
            // followed by IsDbGenerated and is untouched, so only Order's Id loses its key, and
            // the warning points at Tables[1].
            Database db = Load(Model.Replace(" IsPrimaryKey='true' />", " />"));
            ValidationMessage message = CodeGeneratorFactory.CreateCSharpValidator().ValidateModel(db).Single();
            Assert.StartsWith("DBML1011:", message.Description);
            Assert.Equal(Severity.Warning, message.Severity);
            Assert.Same(db.Tables[1], message.Node);
        }

        [Fact]
        public void DuplicateMemberNamesDifferingInCaseAreAnErrorOnlyInVisualBasic()
        {
            // The Name column becomes a second Id column with Member "id". Id and id are distinct
            // in C#, but VB names ignore case, so only the VB validator reports an error, on
            // Columns[1].
            Database db = Load(Model.Replace("<Column Name='Name'", "<Column Name='Id' Member='id'"));
            Assert.Empty(CodeGeneratorFactory.CreateCSharpValidator().ValidateModel(db));
            ValidationMessage message = CodeGeneratorFactory.CreateVisualBasicValidator().ValidateModel(db).Single();
            Assert.StartsWith("DBML1006:", message.Description);
            Assert.Equal(Severity.Error, message.Severity);
            Assert.Same(db.Tables[0].Type.Columns[1], message.Node);
        }
    }
}

/*
 * Exercises the designer's domain model in fresh modeling stores. Each test builds a store from
 * the core design-surface model and the designer's domain model, and most fill it through Shop.
 * The tests then make changes inside committed transactions and assert on the resulting elements,
 * shapes or files. The save and load tests write to uniquely named temporary files, which they
 * delete in finally blocks so that a failing assertion leaves no file behind.
 */
using System.IO;
using System.Linq;
using LannoTo.ORDesigner;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

namespace Tests
{
    // The designer's model on the modeling store: building it, rolling changes back, its rules, saving and loading.
    public class ModelTests
    {
        /// <summary>
        /// Runs once before the first use of the class, so every store created below sees the same
        /// options page.
        /// </summary>
        static ModelTests()
        {
            // The package hands the designer its options page on Initialize.
            DesignerOptions.GeneralSettingsPage = new ORDesignerOptionPage();
        }

        /// <summary>
        /// Each call returns an independent store, so no test shares elements with another; the
        /// null goes where a service provider would be passed.
        /// </summary>
        private static Store NewStore()
        {
            return new Store(null, typeof(CoreDesignSurfaceDomainModel), typeof(ORDesignerDomainModel));
        }

        /// <summary>
        /// Builds Customer and Order in one transaction, each with one Int32 primary-key property
        /// named after the class plus Id. It also adds a description attribute on Customer and a
        /// Customer_Order association between the two. Callers index Elements as 0 for Customer and
        /// 1 for Order, so the loop order matters.
        /// </summary>
        private static DataContext Shop(Store store)
        {
            using (Transaction t = store.TransactionManager.BeginTransaction("Build"))
            {
                DataContext dc = new DataContext(store);
                // The project's code provider, which the designer takes from the project it opens the model in.
                dc._codeDomProvider = new Microsoft.CSharp.CSharpCodeProvider();
                dc.Name = "ShopDataContext";
                foreach (string name in new[] { "Customer", "Order" })
                {
                    DataClass c = new DataClass(store);
                    c.Name = name;
                    // For Order this yields dbo.Orders, the value the round-trip test expects
                    // back.
                    c.Source = "dbo." + name + "s";
                    dc.Elements.Add(c);
                    MemberProperty id = new MemberProperty(store);
                    id.Name = name + "Id";
                    id.Type = "System.Int32";
                    id.PrimaryKey = true;
                    id.ServerType = "Int NOT NULL";
                    c.MemberProperty.Add(id);
                }
                ClrAttribute described = new ClrAttribute(store);
                described.Name = "System.ComponentModel.DescriptionAttribute";
                AttributeParameter text = new AttributeParameter(store);
                text.Name = "description";
                // The value keeps its surrounding quotes, and the round trip expects them back
                // unchanged.
                text.Value = "\"Buyer\"";
                text.Type = "System.String";
                text.Order = 1;
                described.Parameters.Add(text);
                dc.Elements[0].ClrAttributes.Add(described);
                // The constructor links Customer as Parent and Order as Child, which is how the
                // tests later find it: through the element directory, not through a collection on
                // the context.
                Association a = new Association(dc.Elements[0], dc.Elements[1]);
                a.Name = "Customer_Order";
                a.FKSource = "CustomerId";
                a.FKTarget = "OrderId";
                // Committing before the return matters because disposing an uncommitted
                // transaction rolls back everything built in it.
                t.Commit();
                return dc;
            }
        }

        /// <summary>
        /// Deleting Customer must remove its property and its association but leave Order in place.
        /// </summary>
        [Fact]
        public void DeletingAClassDeletesItsPropertiesAndAssociations()
        {
            DataContext dc = Shop(NewStore());
            // The property is captured before the delete, since afterwards the class's collection
            // can no longer be used to reach it.
            MemberProperty id = dc.Elements[0].MemberProperty[0];
            using (Transaction t = dc.Store.TransactionManager.BeginTransaction("Delete"))
            {
                dc.Elements[0].Delete();
                t.Commit();
            }
            Assert.True(id.IsDeleted);
            Assert.Single(dc.Elements);
            Assert.Empty(dc.Store.ElementDirectory.FindElements<Association>());
        }

        /// <summary>
        /// ShowPropertiesCompartment tracks whether a class has any properties. It turns true on
        /// the first column, false once the last is deleted and true again when another is added,
        /// with each change committed on its own.
        /// </summary>
        [Fact]
        public void PropertiesCompartmentFollowsTheClassColumns()
        {
            DataContext dc = Shop(NewStore());
            DataClass product;
            using (Transaction t = dc.Store.TransactionManager.BeginTransaction("Add class"))
            {
                product = new DataClass(dc.Store);
                product.Name = "Product";
                dc.Elements.Add(product);
                MemberProperty id = new MemberProperty(dc.Store);
                id.Name = "ProductId";
                id.Type = "System.Int32";
                product.MemberProperty.Add(id);
                t.Commit();
            }
            Assert.True(product.ShowPropertiesCompartment);
            using (Transaction t = dc.Store.TransactionManager.BeginTransaction("Delete column"))
            {
                // Product has exactly one property, so this delete empties the collection.
                product.MemberProperty[0].Delete();
                t.Commit();
            }
            Assert.False(product.ShowPropertiesCompartment);
            using (Transaction t = dc.Store.TransactionManager.BeginTransaction("Add column"))
            {
                MemberProperty p = new MemberProperty(dc.Store);
                p.Name = "Total";
                p.Type = "System.Decimal";
                product.MemberProperty.Add(p);
                t.Commit();
            }
            Assert.True(product.ShowPropertiesCompartment);
        }

        /// <summary>
        /// Saves Shop to a temporary file, loads it into a second store and compares the names,
        /// source, key column, attribute parameter and association ends, so any field the
        /// serializer drops shows up as a mismatch.
        /// </summary>
        [Fact]
        public void ModelSavedAndLoadedBackIsTheSame()
        {
            DataContext dc = Shop(NewStore());
            // The N format gives a GUID with no separators, making the name unique per run.
            string file = Path.Combine(Path.GetTempPath(), "ModelTests" + System.Guid.NewGuid().ToString("N") + ".deco");
            try
            {
                SerializationResult saved = new SerializationResult();
                ORDesignerSerializationHelper.Instance.SaveModel(saved, dc, file);
                // The failure message joins every serialization message, so a failed save shows
                // why it failed.
                Assert.False(saved.Failed, string.Join("\n", saved.Select(m => m.ToString())));

                Store store = NewStore();
                SerializationResult loaded = new SerializationResult();
                DataContext back;
                // The true argument opens this as a serializing transaction, the mode the load
                // runs in.
                using (Transaction t = store.TransactionManager.BeginTransaction("Load", true))
                {
                    back = (DataContext)ORDesignerSerializationHelper.Instance.LoadModel(loaded, store, file, null, null);
                    t.Commit();
                }
                Assert.False(loaded.Failed, string.Join("\n", loaded.Select(m => m.ToString())));
                Assert.Equal("ShopDataContext", back.Name);
                Assert.Equal(new[] { "Customer", "Order" }, back.Elements.Select(c => c.Name));
                Assert.Equal("dbo.Orders", back.Elements[1].Source);
                MemberProperty id = back.Elements[1].MemberProperty.Single();
                Assert.Equal("OrderId", id.Name);
                Assert.Equal("System.Int32", id.Type);
                Assert.Equal("Int NOT NULL", id.ServerType);
                Assert.True(id.PrimaryKey);
                AttributeParameter text = back.Elements[0].ClrAttributes.Single().Parameters.Single();
                // Comparing the four values as one array reports them together; Order is compared
                // as a boxed int 1.
                Assert.Equal(new object[] { "description", "\"Buyer\"", "System.String", 1 }, new object[] { text.Name, text.Value, text.Type, text.Order });
                Association a = store.ElementDirectory.FindElements<Association>().Single();
                // Assert.Same checks identity, so the association must point at the very class
                // instances loaded into back.
                Assert.Same(back.Elements[0], a.Parent);
                Assert.Same(back.Elements[1], a.Child);
                Assert.Equal("CustomerId", a.FKSource);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Loads hand-written XML whose insert function has both a Return and an Argument element.
        /// It checks that the Argument still becomes a method parameter named id, bound to the Id
        /// column.
        /// </summary>
        [Fact]
        public void AnInsertBindingWithAReturnElementLoadsItsArgument()
        {
            string file = Path.Combine(Path.GetTempPath(), "ModelTests" + System.Guid.NewGuid().ToString("N") + ".deco");
            // The XML declares one table, one column and one argument, so each Single below fails
            // if the loader produces extras.
            File.WriteAllText(file, @"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Class=""ShopDataContext"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" IsDbGenerated=""true"" />
    </Type>
    <InsertFunction FunctionId=""FunctionId1"">
      <Return Member=""Id"" />
      <Argument Parameter=""id"" Member=""Id"" />
    </InsertFunction>
  </Table>
</Database>");
            try
            {
                Store store = NewStore();
                DataContext back;
                using (Transaction t = store.TransactionManager.BeginTransaction("Load", true))
                {
                    back = (DataContext)ORDesignerSerializationHelper.Instance.LoadModel(new SerializationResult(), store, file, null, null);
                    t.Commit();
                }
                MethodParameter argument = back.Elements.Single().RelatedMethod.Single().MethodParameters.Single();
                Assert.Equal("id", argument.Name);
                Assert.Same(back.Elements.Single().MemberProperty.Single(), argument.MemberProperty);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Opens a saved model with its diagram, enables diagram rules and adds a class, which must
        /// get a ClassShape on the existing diagram. It then moves the shape, saves both files and
        /// reloads them into a third store to check that the position and the association connector
        /// survive.
        /// </summary>
        [Fact]
        public void NewClassGetsAShapeAndTheDiagramIsSavedAndReadBack()
        {
            DataContext dc = Shop(NewStore());
            string model = Path.Combine(Path.GetTempPath(), "ModelTests" + System.Guid.NewGuid().ToString("N") + ".deco");
            // Only the model is saved at first, so the first load gets a diagram path with no file
            // behind it, yet the test then expects exactly one diagram in the store.
            string diagramFile = model + ".diagram";
            try
            {
                SerializationResult result = new SerializationResult();
                // This one result collects messages from the later saves and loads too, so the
                // Failed checks cover all of them.
                ORDesignerSerializationHelper.Instance.SaveModel(result, dc, model);
                Store store = NewStore();
                DataContext opened;
                using (Transaction t = store.TransactionManager.BeginTransaction("Load", true))
                {
                    opened = ORDesignerSerializationHelper.Instance.LoadModelAndDiagram(result, store.DefaultPartition, model, store.DefaultPartition, diagramFile, null, null);
                    t.Commit();
                }
                // The opened model gets the same code provider Shop gives its model, before any
                // change is made in this store.
                opened._codeDomProvider = new Microsoft.CSharp.CSharpCodeProvider();
                ORDesignerDiagram diagram = store.ElementDirectory.FindElements<ORDesignerDiagram>().Single();
                // Rules are enabled after loading and before Product is added, so the add below is
                // what gives Product its shape.
                ORDesignerDomainModel.EnableDiagramRules(store);
                DataClass product;
                using (Transaction t = store.TransactionManager.BeginTransaction("Add class"))
                {
                    product = new DataClass(store);
                    product.Name = "Product";
                    opened.Elements.Add(product);
                    t.Commit();
                }
                ClassShape shape = PresentationViewsSubject.GetPresentation(product).OfType<ClassShape>().Single();
                Assert.Same(diagram, shape.Diagram);
                using (Transaction t = store.TransactionManager.BeginTransaction("Move"))
                {
                    // RectangleD takes x, y, width and height; only the location (3, 2) is
                    // asserted after the reload.
                    shape.AbsoluteBoundingBox = new RectangleD(3, 2, 2, 1);
                    t.Commit();
                }
                ORDesignerSerializationHelper.Instance.SaveModelAndDiagram(result, opened, model, diagram, diagramFile);
                Assert.False(result.Failed, string.Join("\n", result.Select(m => m.ToString())));

                Store back = NewStore();
                using (Transaction t = back.TransactionManager.BeginTransaction("Load", true))
                {
                    ORDesignerSerializationHelper.Instance.LoadModelAndDiagram(result, back.DefaultPartition, model, back.DefaultPartition, diagramFile, null, null);
                    t.Commit();
                }
                Assert.False(result.Failed, string.Join("\n", result.Select(m => m.ToString())));
                // Product is picked by name because the reloaded store also holds Customer and
                // Order.
                DataClass productBack = back.ElementDirectory.FindElements<DataClass>().Single(c => c.Name == "Product");
                ClassShape shapeBack = PresentationViewsSubject.GetPresentation(productBack).OfType<ClassShape>().Single();
                Assert.Equal(new PointD(3, 2), shapeBack.AbsoluteBoundingBox.Location);
                Association association = back.ElementDirectory.FindElements<Association>().Single();
                // The reloaded association must have exactly one connector.
                Assert.Single(PresentationViewsSubject.GetPresentation(association).OfType<AssociationConnector>());
            }
            finally
            {
                // File.Delete does not throw for a missing file, so cleanup works even when a save
                // never wrote one.
                File.Delete(model);
                File.Delete(diagramFile);
            }
        }
    }
}

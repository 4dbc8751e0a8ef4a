/*
 * Gives add-ins access to object-relational designer models. It builds empty models in a given
 * partition, creates empty ".deco" project items, lists the solution's designers, opens an item's
 * model and remembers validation results per item. OpenModel first asks the running document table
 * for a designer's model through GetOpenModel. Only when no designer has the file does it load the
 * file and wrap it in a FileDocument, so saving and closing work without a designer. Builders of
 * open designers are cached per item identifier and replaced once the designer's model changes.
 */
#pragma warning disable 1591

namespace LannoTo.ORDesigner {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;
	using LannoTo.ORDesigner.Common;
	using LannoTo.ORDesigner.Extensibility;
	using EnvDTE;
	using Microsoft.VisualStudio.Modeling;


	internal class UnregisterException : Exception {
		public UnregisterException() {
		}
	}

	[System.CLSCompliant(false)]
	internal class DataClassDesigners : IDataClassDesigners, IValidationCache {
		public IModelBuilder CreateModel(Partition partition) {
			if(partition == null) {
				throw new ArgumentNullException("partition");
			}
			DataContext root;
			// The DataContext and its connection are created inside one transaction that is
			// committed before the builder is returned; disposing it uncommitted would roll the
			// new elements back.
			using(Transaction tx = partition.Store.TransactionManager.BeginTransaction()) {
				root = new DataContext(partition, null);
				root.DesignConnection = new DesignConnection(partition.Store, null);
				tx.Commit();
			}
			return root.ModelBuilder;
		}

		public ProjectItem CreateNewDesignerProjectItem(ProjectItems parentRoot, string name) {
			if(parentRoot == null) {
				throw new ArgumentNullException("parentRoot");
			}
			if(string.IsNullOrEmpty(name)) {
				throw new ArgumentNullException("name");
			}
			// The check ignores case, so "Orders" becomes "Orders.deco" while "Orders.DECO" is
			// kept as it is.
			if(name.EndsWith(".deco", StringComparison.OrdinalIgnoreCase) == false) {
				name = name + ".deco";
			}

			ProjectItem result;
			// An empty file with the item's name is written to the temp folder so AddFromFileCopy
			// has a file to copy into the project; the finally block deletes it whether the add
			// succeeds or throws.
			var temp = Path.GetTempPath() + name;
			using(var f = new StreamWriter(temp)) {
			}
			try {
				result = parentRoot.AddFromFileCopy(temp);
			}
			catch(Exception ex) {
				DiagramUtils.LogError(ex);
				throw;
			}
			finally {
				File.Delete(temp);
			}
			return result;
		}

		public IEnumerable<ProjectItem> FindSolutionDesigners() {
			return MyProjectUtil.FindDesigners();
		}

		/// <summary>
		/// The model of the designer that has the item open; without one, the model read from the
		/// item's file, which its builder saves back to the file and closes.
		/// </summary>
		public IModelBuilder OpenModel(ProjectItem designerId) {
			ProjectItemIdentifier key = new ProjectItemIdentifier(designerId);
			IModelBuilder builder;
			DataContext model = GetOpenModel(designerId);
			if(model == null) {
				// No designer has the file, so any builder cached from an earlier designer is
				// dropped.
				hashtable.Remove(key);
				// A null item gives null without reading anything; messages produced while loading
				// go into a list that is then discarded.
				model = designerId == null ? null : ORDesignerSerializationHelper.LoadObjectModelFromFile(designerId.get_FileNames(0), new List<LannoTo.ORDesigner.Extensibility.Message>());
				if(model == null) {
					return null;
				}
				model.LoadedWithoutDesigner = true;
				model.CurrentDocument = new FileDocument(designerId, model);
				return model.ModelBuilder;
			}
			// A cached builder is reused only while it still belongs to the designer's current
			// model; a reopened designer has a new DataContext, so a fresh builder replaces the
			// old entry.
			if(!hashtable.TryGetValue(key, out builder) || builder.ObjectModel != model) {
				builder = model.ModelBuilder;
				hashtable[key] = builder;
			}
			return builder;
		}

		public bool IsDesignerActive(ProjectItem designerId) {
			return GetOpenModel(designerId) != null;
		}

		public bool? GetLastValidationResult(ProjectItem pi) {
			bool result;
			// Null means no result has been recorded for this item.
			return validationResultCache.TryGetValue(new ProjectItemIdentifier(pi), out result) ? result : (bool?)null;
		}

		public void SetLastValidationResult(ProjectItem pi, bool result) {
			validationResultCache[new ProjectItemIdentifier(pi)] = result;
		}

		/// <summary>
		/// The model of the item's file in the running document table, when a designer has it.
		/// </summary>
		private static DataContext GetOpenModel(ProjectItem item) {
			Microsoft.VisualStudio.Shell.Interop.IVsRunningDocumentTable table = Services.IVsRunningDocumentTable;
			if(item == null || table == null) {
				return null;
			}
			Microsoft.VisualStudio.Shell.Interop.IVsHierarchy hierarchy;
			uint itemId, cookie;
			IntPtr docData;
			// RDT_NoLock finds the document without holding a lock on it; a failing HRESULT or
			// empty doc data means no designer has the file.
			if(table.FindAndLockDocument((uint)Microsoft.VisualStudio.Shell.Interop._VSRDTFLAGS.RDT_NoLock, item.get_FileNames(0), out hierarchy, out itemId, out docData, out cookie) != 0 || docData == IntPtr.Zero) {
				return null;
			}
			try {
				ORDesignerDocData designer = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(docData) as ORDesignerDocData;
				return designer == null ? null : designer.RootElement as DataContext;
			}
			finally {
				// Releases the reference that came with docData, whether or not it is a designer.
				System.Runtime.InteropServices.Marshal.Release(docData);
			}
		}

		/// <summary>
		/// A model read from its file without a designer: saving writes the file, closing drops the
		/// model's store.
		/// </summary>
		private class FileDocument : IDocument {
			private readonly ProjectItem projectItem;
			private readonly DataContext model;

			public FileDocument(ProjectItem projectItem, DataContext model) {
				this.projectItem = projectItem;
				this.model = model;
			}

			public ProjectItem ProjectItem {
				get { return projectItem; }
			}

			public void Save() {
				ORDesignerSerializationHelper.Instance.SaveModel(new SerializationResult(), model, projectItem.get_FileNames(0));
			}

			public void Close() {
				// After Close the store is disposed, so any Save has to come before it.
				model.Store.Dispose();
			}
		}

		/// <summary>
		/// Holds only builders of models owned by open designers.
		/// </summary>
		private readonly Dictionary<ProjectItemIdentifier, IModelBuilder> hashtable = new Dictionary<ProjectItemIdentifier, IModelBuilder>();

		private readonly Dictionary<ProjectItemIdentifier, bool> validationResultCache = new Dictionary<ProjectItemIdentifier, bool>();
	}
}
#pragma warning restore 1591

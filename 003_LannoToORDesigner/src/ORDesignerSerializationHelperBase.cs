using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Resources;
using System.Text;
using System.Xml;
using System.IO;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;

using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner{
	/// <summary>
	/// Helper class designed for serializing and deserializing model elements and the design surface from and to files.
	/// </summary>
	public abstract class ORDesignerSerializationHelperBase
	{
		private DomainXmlSerializerDirectory directory;

		#region Methods
		#region Load
		/// <summary>
		/// Loads the ModelRoot from the given file.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> that the elements should be created in.</param>
		/// <param name="fileName">The file to load from.</param>
		/// <param name="schemaResolver">The <see cref="ISchemaResolver"/> used to resolve types specified in serialized XML documents.</param>
		/// <param name="validationController">The <see cref="ValidationController"/> used to validate the loaded model.</param>
		public virtual IDataContext LoadModel(Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			// This overload collects errors into a result the caller never sees, so a null or
			// partial return value is the only sign of failure.
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			//create temp serialization result collection
			return LoadModel(new SerializationResult(), store.DefaultPartition, fileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Loads the ModelRoot from the given file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="store">The <see cref="Store"/> that the elements should be created in.</param>
		/// <param name="fileName">The file to load from.</param>
		/// <param name="schemaResolver">The <see cref="ISchemaResolver"/> used to resolve types specified in serialized XML documents.</param>
		/// <param name="validationController">The <see cref="ValidationController"/> used to validate the loaded model.</param>
		public virtual IDataContext LoadModel(SerializationResult serializationResult, Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			return LoadModel(serializationResult, store.DefaultPartition, fileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Loads the ModelRoot from the given file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="partition">The <see cref="Partition"/> that the elements should be created in.</param>
		/// <param name="fileName">The file to load from.</param>
		/// <param name="schemaResolver">The <see cref="ISchemaResolver"/> used to resolve types specified in serialized XML documents.</param>
		/// <param name="validationController">The <see cref="ValidationController"/> used to validate the loaded model.</param>
		public virtual IDataContext LoadModel(SerializationResult serializationResult, Partition partition, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}

			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			// An empty file name is rejected with the same exception type as a null one.
			if (fileName == null || fileName.Length == 0)
			{
				throw new ArgumentNullException("fileName");
			}

			// The caller must already hold an open transaction. The load opens its own transaction
			// nested inside it.
			if (!partition.Store.TransactionActive)
			{
				throw new InvalidOperationException(ORDesignerDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}

			DataContext returnModelRoot = null;
			// When no serializer is registered for DataContext, the file is never opened and null
			// is returned.
			DomainClassXmlSerializer modelRootSerializer = this.Directory.GetSerializer(DataContext.DomainClassId);
			if (modelRootSerializer != null)
			{
				// The file is opened before any transaction starts, so a missing file throws here,
				// unlike the diagram load, which substitutes a fresh diagram.
				using (FileStream modelStream = File.OpenRead(fileName))
				{
					using (Transaction t = partition.Store.TransactionManager.BeginTransaction("Load Model from " + fileName, true))
					{
						SerializationContext context = new SerializationContext(this.Directory, modelStream.Name, serializationResult);
						this.SetupMonikerResolver(context, partition.Store);
						// A stream of 5 bytes or fewer is not parsed at all. It falls through to
						// the default DataContext created below.
						if (modelStream.Length > 5)
						{
							XmlReaderSettings readerSettings = new XmlReaderSettings();

							try
							{
								using (XmlReader reader = XmlReader.Create(modelStream, readerSettings))
								{
									reader.MoveToContent();
									returnModelRoot = modelRootSerializer.TryCreateInstance(context, reader, partition) as DataContext;
									// The root's content is read only when its element matched and
									// no error has been recorded yet. Otherwise the partly created
									// element stays in the transaction.
									if (returnModelRoot != null && !serializationResult.Failed)
									{
										// The serializer is looked up by the created instance's
										// own domain class, which may be more derived than
										// DataContext.
										DomainClassXmlSerializer modelSerializer = this.Directory.GetSerializer(returnModelRoot.GetDomainClass().Id);
										modelSerializer.ReadRootElement(context, returnModelRoot, reader, schemaResolver);
									}
								}
							}
							catch (XmlException ex)
							{
								// Only XmlException is turned into an error message. Any other
								// exception propagates and disposes the transaction without
								// committing it.
								SerializationUtilities.AddMessage(context, SerializationMessageKind.Error, ex);
							}
						}

						// A default root is created only when nothing failed. After an error the
						// method returns null or the partly read root, and the caller must check
						// serializationResult.
						if (returnModelRoot == null && !serializationResult.Failed)
						{
							//create a default ModelRoot
							returnModelRoot = this.CreateModelHelper(partition);
						}

						// Commit is skipped when the transaction has already ended.
						if (t.IsActive)
						{
							t.Commit();
						}
					}

					// Validation runs after the load transaction is committed, and only for a
					// successful load. The observer copies every validation message into
					// serializationResult for the duration of the Validate call.
					if (!serializationResult.Failed && validationController != null)
					{
						using (new SerializationValidationObserver(serializationResult, validationController))
						{
							validationController.Validate(partition, ValidationCategories.Load);
						}
					}
				}
			}

			return returnModelRoot;
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the ModelRoot to the specified file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="modelRoot">The root model element.</param>
		/// <param name="fileName">The file to save to.</param>
		internal virtual void SaveModel(SerializationResult serializationResult, DataContext modelRoot, string fileName)
		{
			// Defaults: UTF-8 and optional properties with default values omitted.
			this.SaveModel(serializationResult, modelRoot, fileName, Encoding.UTF8, false);
		}

		/// <summary>
		/// Saves the ModelRoot to the specified file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="modelRoot">The root model element.</param>
		/// <param name="fileName">The file to save to.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">Writes optional properties with default value to serialized xml</param>
		internal virtual void SaveModel(SerializationResult serializationResult, DataContext modelRoot, string fileName,
			bool writeOptionalPropertiesWithDefaultValue)
		{
			this.SaveModel(serializationResult, modelRoot, fileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}

		internal virtual void SaveModel(SerializationResult serializationResult, DataContext modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}

			if (modelRoot == null)
			{
				throw new ArgumentNullException("modelRoot");
			}

			if (fileName == null || fileName.Length == 0)
			{
				throw new ArgumentNullException("fileName");
			}

			// An error already recorded in serializationResult cancels the save entirely, and the
			// existing file is left as it is.
			if (serializationResult.Failed)
			{
				return;
			}

			//the serialization always works in memory now, to prevent writing corrupted files in case of errors.
			using (MemoryStream modelMemoryStream = this.InternalSaveModel(serializationResult, modelRoot, fileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				//now write to the file if did not produce any errors
				if (!serializationResult.Failed  && modelMemoryStream != null)
				{
					//after serialization process is completed, open the file stream
					using (FileStream modelStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						// FileMode.Create truncates the target only now, after in-memory
						// serialization succeeded. FileShare.None keeps other readers out while
						// writing.
						using (BinaryWriter writer = new BinaryWriter(modelStream, encoding))
						{
							// BinaryWriter.Write(byte[]) writes the raw bytes with no length
							// prefix, and the encoding argument has no effect on them. ToArray
							// copies only the Length bytes actually written.
							writer.Write(modelMemoryStream.ToArray());
						}
					}
				}
			}
		}

		/// <summary>
		/// Serializes model to memory stream
		/// </summary>
		/// <param name="serializationResult">Serialization Result</param>
		/// <param name="modelRoot">Model Root</param>
		/// <param name="fileName">File name, not the actual file name on the disk, but help to create the "in progress" moniker</param>
		/// <param name="encoding"></param>
		/// <param name="writeOptionalPropertiesWithDefaultValue"></param>
		/// <returns>Memory Stream with serialized data</returns>
		private MemoryStream InternalSaveModel(SerializationResult serializationResult, DataContext modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			MemoryStream modelMemoryStream = new MemoryStream();

			DomainClassXmlSerializer modelRootSerializer = this.Directory.GetSerializer(modelRoot.GetDomainClass().Id);
			if (modelRootSerializer != null)
			{
				SerializationContext modelContext = new SerializationContext(this.Directory, fileName, serializationResult);
				// When false, optional properties holding their default values are left out of the
				// XML.
				modelContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;
				XmlWriterSettings writerSettings = new XmlWriterSettings();
				writerSettings.Indent = true;
				writerSettings.Encoding = encoding;

				// Disposing the StreamWriter closes the memory stream. Callers afterwards only
				// read it back through ToArray or GetBuffer.
				using (StreamWriter modelStreamWriter = new StreamWriter(modelMemoryStream, encoding))
				{
					// The XmlWriter is disposed before the StreamWriter so all XML is flushed into
					// the memory stream. The bytes use the StreamWriter's encoding, because an
					// XmlWriter over a TextWriter ignores XmlWriterSettings.Encoding. A UTF-8
					// StreamWriter also writes a byte order mark first.
					using (XmlWriter modelXmlWriter = XmlWriter.Create(modelStreamWriter, writerSettings))
					{
						modelRootSerializer.WriteRootElement(modelContext, modelRoot, modelXmlWriter);
					}
				}
			}
			// If no serializer is registered for the root's domain class, the returned stream is
			// empty.
			return modelMemoryStream;
		}

		/// <summary>
		/// Serializes diagram to memory stream
		/// </summary>
		/// <param name="serializationResult">Serialization Result</param>
		/// <param name="diagram">Root diagram to serialize</param>
		/// <param name="diagramFileName">File name, not the actual file name on the disk, but help to create the "in progress" moniker</param>
		/// <param name="encoding"></param>
		/// <param name="writeOptionalPropertiesWithDefaultValue"></param>
		/// <returns>Memory Stream with serialized data</returns>      
		private MemoryStream InternalSaveDiagram(SerializationResult serializationResult, ORDesignerDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			MemoryStream diagramMemoryStream= new MemoryStream();
			DomainClassXmlSerializer diagramSerializer = this.Directory.GetSerializer(diagram.GetDomainClass().Id);
			if (diagramSerializer != null)
			{
				SerializationContext diagramContext = new SerializationContext(this.Directory, diagramFileName, serializationResult);
				diagramContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;
				XmlWriterSettings writerSettings = new XmlWriterSettings();
				writerSettings.Indent = true;
				writerSettings.Encoding = encoding;

				using (StreamWriter diagramStreamWriter = new StreamWriter(diagramMemoryStream, encoding))
				{
					using (XmlWriter diagramXmlWriter = XmlWriter.Create(diagramStreamWriter, writerSettings))
					{
						diagramSerializer.WriteRootElement(diagramContext, diagram, diagramXmlWriter);
					}
				}
			}
			return diagramMemoryStream;
		}


		/// <summary>
		/// Creates a Model Root.
		/// </summary>
		internal virtual DataContext CreateModelHelper(Partition modelPartition)
		{
			DataContext modelRoot = new DataContext(modelPartition);
			return modelRoot;
		}

		#endregion

		#region LoadDiagram
		/// <summary>
		/// Loads the diagram of a ModelRoot from the given file.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> that the elements should be created in.</param>
		/// <param name="modelFileName">The file to load the model from</param>
		/// <param name="diagramFileName">The file to load the diagram from</param>
		/// <param name="schemaResolver">The <see cref="ISchemaResolver"/> used to resolve types specified in serialized XML documents.</param>
		/// <param name="validationController">The <see cref="ValidationController"/> used to validate the loaded model.</param>
		internal virtual DataContext LoadModelAndDiagram(Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			return this.LoadModelAndDiagram(new SerializationResult(), store, modelFileName, diagramFileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Loads the diagram of a ModelRoot from the given file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="store">The <see cref="Store"/> that the elements should be created in.</param>
		/// <param name="modelFileName">The file to load the model from</param>
		/// <param name="diagramFileName">The file to load the diagram from</param>
		/// <param name="schemaResolver">The <see cref="ISchemaResolver"/> used to resolve types specified in serialized XML documents.</param>
		/// <param name="validationController">The <see cref="ValidationController"/> used to validate the loaded model.</param>
		internal virtual DataContext LoadModelAndDiagram(SerializationResult serializationResult, Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			return this.LoadModelAndDiagram(serializationResult, store.DefaultPartition, modelFileName, store.DefaultPartition, diagramFileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Loads the diagram of a ModelRoot from the given file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="modelPartition">The <see cref="Partition"/> that the model should be loaded in.</param>
		/// <param name="modelFileName">The file to load the model from.</param>
		/// <param name="diagramPartition">The <see cref="Partition"/> that the diagram should be loaded in.</param>
		/// <param name="diagramFileName">The file to load the diagram from.</param>
		/// <param name="schemaResolver">The <see cref="ISchemaResolver"/> used to resolve types specified in serialized XML documents.</param>
		/// <param name="validationController">The <see cref="ValidationController"/> used to validate the loaded model.</param>
		internal virtual DataContext LoadModelAndDiagram(SerializationResult serializationResult, Partition modelPartition, string modelFileName, Partition diagramPartition, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}

			if (modelPartition == null)
			{
				throw new ArgumentNullException("modelPartition");
			}

			if (diagramPartition == null)
			{
				throw new ArgumentNullException("diagramPartition");
			}

			if (string.IsNullOrEmpty(diagramFileName))
			{
				throw new ArgumentNullException("diagramFileName");
			}

			// Only the diagram partition's store is checked here. The model partition's
			// transaction and modelFileName are checked inside LoadModel.
			if (!diagramPartition.Store.TransactionActive)
			{
				throw new InvalidOperationException(ORDesignerDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}

			DataContext modelRoot = (DataContext)this.LoadModel(serializationResult, modelPartition, modelFileName, schemaResolver, validationController);
			// A failed model load stops here, and the diagram file is never opened.
			if (serializationResult.Failed)
			{
				return modelRoot;
			}

			ORDesignerDiagram diagram = null;
			DomainClassXmlSerializer diagramSerializer = this.Directory.GetSerializer(ORDesignerDiagramBase.DomainClassId);
			if (diagramSerializer != null)
			{
				if (!File.Exists(diagramFileName))
				{
					// With no diagram file a fresh diagram is created directly in the caller's
					// transaction. No load transaction and no load validation run on this path.
					diagram = this.CreateDiagramHelper(diagramPartition, modelRoot);
				}
				else
				{
					using (FileStream diagramStream = File.OpenRead(diagramFileName))
					{
						SerializationContext modelContext = new SerializationContext(this.Directory, diagramStream.Name, serializationResult);
						this.SetupMonikerResolver(modelContext, diagramPartition.Store);

						// Start a transaction for the diagram's re-indexing
						using (Transaction t = diagramPartition.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
						{
							// The same rule as the model load applies: a diagram file of 5 bytes
							// or fewer gets a fresh diagram instead of being parsed.
							if (diagramStream.Length > 5)
							{
								XmlReaderSettings readerSettings = new XmlReaderSettings();

								try
								{
									using (XmlReader reader = XmlReader.Create(diagramStream, readerSettings))
									{
										reader.MoveToContent();
										// The cast yields null when the root element is not an
										// ORDesignerDiagram. The code below then creates a fresh
										// diagram, unless an error was recorded.
										diagram = diagramSerializer.TryCreateInstance(modelContext, reader, diagramPartition) as ORDesignerDiagram;
										if (diagram != null)
										{
											DomainClassXmlSerializer modelSerializer = this.Directory.GetSerializer(diagram.GetDomainClass().Id);
											modelSerializer.ReadRootElement(modelContext, diagram, reader, schemaResolver);
										}
									}
								}
								catch (XmlException ex)
								{
									SerializationUtilities.AddMessage(modelContext, SerializationMessageKind.Error, ex);
								}

								// On any error the whole diagram transaction is rolled back, which
								// removes every element read so far. The diagram reference is
								// cleared so nothing below uses it.
								if (serializationResult.Failed)
								{
									// Throw away the loaded diagram. The rollback will undo any Xml that was loaded
									diagram = null;
									t.Rollback();
								}
							}

							// A replacement diagram is created only when nothing failed. After the
							// rollback above this is skipped, and the IsActive check below then
							// skips Commit.
							if (diagram == null && !serializationResult.Failed)
							{
								diagram = this.CreateDiagramHelper(diagramPartition, modelRoot);
							}

							if (t.IsActive)
							{
								t.Commit();
							}
						}

						if (!serializationResult.Failed && validationController != null)
						{
							using (new SerializationValidationObserver(serializationResult, validationController))
							{
								validationController.Validate(diagramPartition, ValidationCategories.Load);
							}
						}
					}
				}

				// The diagram is bound to the model root only when no error was recorded. With
				// errors, PostDeserialization(false) is still called on the diagram, and the
				// orphan check is skipped.
				if (diagram != null)
				{
					if (serializationResult.Failed == false)
					{
						diagram.ModelElement = modelRoot;

						// Binding to the model root comes before PostDeserialization and before
						// the orphan check, so both run against the loaded model.
						diagram.PostDeserialization(true);

						//check orphaned shapes and send message when one is found
						this.CheckForOrphanedShapes(diagram, serializationResult);
					}
					else
					{
						diagram.PostDeserialization(false);
					}
				}
			}

			return modelRoot;
		}

		/// <summary>
		/// When overriden in a derived class, creates a diagram instance.
		/// </summary>
		internal virtual ORDesignerDiagram CreateDiagramHelper(Partition diagramPartition, ModelElement modelRoot)
		{
			ORDesignerDiagram list = new ORDesignerDiagram(diagramPartition);
			return list;
		}
		#endregion

		#region SaveDiagram
		/// <summary>
		/// Saves the Model and Diagram to the specified files.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="modelRoot">The root model element.</param>
		/// <param name="modelFileName">The file to save model to.</param>
		/// <param name="diagram">The diagram to save</param>
		/// <param name="diagramFileName">The file name to save diagram to</param>
		internal virtual void SaveModelAndDiagram(SerializationResult serializationResult, DataContext modelRoot, string modelFileName, ORDesignerDiagram diagram, string diagramFileName)
		{
			this.SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, false);
		}
		/// <summary>
		/// Saves the Model and Diagram to the specified files.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="modelRoot">The root model element.</param>
		/// <param name="modelFileName">The file to save model to.</param>
		/// <param name="diagram">The diagram to save</param>
		/// <param name="diagramFileName">The file name to save diagram to</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">Writes optional properties with default value to serialized xml</param>
		internal virtual void SaveModelAndDiagram(SerializationResult serializationResult, DataContext modelRoot, string modelFileName, 
			ORDesignerDiagram diagram, string diagramFileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			this.SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}

		/// <summary>
		/// Saves the Model and Diagram to the specified files.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="modelRoot">The root model element.</param>
		/// <param name="modelFileName">The file to save model to.</param>
		/// <param name="diagram">The diagram to save</param>
		/// <param name="diagramFileName">The file name to save diagram to</param>
		/// <param name="encoding">Character encoding</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">Writes optional properties with default value to serialized xml</param> 		
		internal virtual void SaveModelAndDiagram(SerializationResult serializationResult, DataContext modelRoot, string modelFileName, 
			ORDesignerDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{

			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}

			if (modelFileName == null || modelFileName.Length == 0)
			{
				throw new ArgumentNullException("modelFileName");
			}

			if (diagram == null)
			{
				throw new ArgumentNullException("diagram");
			}

			if (diagramFileName == null || diagramFileName.Length == 0)
			{
				throw new ArgumentNullException("diagramFileName");
			}

			if (serializationResult.Failed)
			{
				return;
			}

			//the serialization always works in memory now, to prevent writing corrupted files in case of errors.
			using (MemoryStream modelMemoryStream = this.InternalSaveModel(serializationResult, modelRoot, modelFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				//if an error occurred, do not proceed, exit.
				if (serializationResult.Failed)
				{
					// A model serialization error returns before the diagram is serialized, so
					// neither file is touched.
					return;
				}

				using (MemoryStream diagramMemoryStream = this.InternalSaveDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
				{
					// Both documents are fully serialized before either file is opened, so an
					// error in either leaves both files unchanged. Files are then written model
					// first, so an I/O error on the diagram file leaves the new model file in
					// place.
					if (!serializationResult.Failed)
					{
						//after serialization process is completed, open the file stream
						if (modelMemoryStream != null)
						{
							using (FileStream modelStream = new FileStream(modelFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter writer = new BinaryWriter(modelStream, encoding))										
								{
									writer.Write(modelMemoryStream.ToArray());
								}
							}
						}

						//after serialization process is completed, open the file stream
						if (diagramMemoryStream != null)
						{
							using (FileStream diagramStream = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter writer = new BinaryWriter(diagramStream, encoding))
								{
									writer.Write(diagramMemoryStream.ToArray());
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the Diagram to the specified file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="diagram">The diagram to save</param>
		/// <param name="diagramFileName">The file to save diagram to</param>
		internal virtual void SaveDiagram(SerializationResult serializationResult, ORDesignerDiagram diagram, string diagramFileName)
		{
			this.SaveDiagram(serializationResult, diagram, diagramFileName, Encoding.UTF8, false);
		}

		/// <summary>
		/// Saves the Diagram to the specified file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="diagram">The diagram to save</param>
		/// <param name="diagramFileName">The file to save diagram to</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">Writes optional properties with default value to serialized xml</param>
		internal virtual void SaveDiagram(SerializationResult serializationResult, ORDesignerDiagram diagram, string diagramFileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			this.SaveDiagram(serializationResult, diagram, diagramFileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}

		/// <summary>
		/// Saves the Diagram to the specified file.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance that collects any errors or warnings encountered during serialization.</param>
		/// <param name="diagram">The diagram to save</param>
		/// <param name="diagramFileName">The file to save diagram to</param>
		/// <param name="encoding">Character encoding</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">Writes optional properties with default value to serialized xml</param>
		internal virtual void SaveDiagram(SerializationResult serializationResult, ORDesignerDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}

			if (diagram == null)
			{
				throw new ArgumentNullException("diagram");
			}

			if (diagramFileName == null || diagramFileName.Length == 0)
			{
				throw new ArgumentNullException("diagramFileName");
			}

			if (serializationResult.Failed)
			{
				return;
			}

			//the serialization always works in memory now, to prevent writing corrupted files in case of errors.
			using (MemoryStream diagramMemoryStream = this.InternalSaveDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				//now write to the file if did not produce any errors
				if (!serializationResult.Failed  && diagramMemoryStream != null)
				{
					//after serialization process is completed, open the file stream
					using (FileStream diagramStream = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						using (BinaryWriter writer = new BinaryWriter(diagramStream, encoding))
						{
							writer.Write(diagramMemoryStream.ToArray());
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets serialized Data context  as string 
		/// </summary>
		/// <param name="modelRoot">The root model element.</param>
		/// <param name="encoding">Character encoding</param>
		/// <returns>Serialized Data context</returns>
		internal virtual string GetSerializedModelString(DataContext modelRoot, Encoding encoding)
		{
			//return variable
			string returnValue = string.Empty;

			//can not serialize null
			if (modelRoot == null)
			{
				// Unlike the save methods, a null root yields an empty string instead of throwing.
				// A serialization error also yields an empty string.
				return returnValue;
			}

			//first serialize ModelRoot logically
			SerializationResult serializationResult = new SerializationResult();

			//the serialization always works in memory now, to prevent writing corrupted files in case of errors.
			using (MemoryStream modelMemoryStream = this.InternalSaveModel(serializationResult, modelRoot, string.Empty, encoding, false))
			{
				if (!serializationResult.Failed && modelMemoryStream != null)
				{
					//reads the bytes of the stream into return value
					string serializedValue = new string(encoding.GetChars(modelMemoryStream.GetBuffer()));

					//any invalid characters in the beginning of the serializedValue should be avoided,
					//for example a byte order mark written before the first element.

					//Identify the start of the serializedValue(first occurrence of '<' character
					int startIndex = serializedValue.IndexOf('<');
					// Everything before the first '<' is dropped, such as the one U+FEFF character
					// a UTF-8 byte order mark decodes to. When IndexOf returns 0 there is nothing
					// to strip. When it returns -1 (no '<' at all) the text is kept unchanged.
					if (startIndex > 0)
					{
						//some invalid characters exists in the first character, hence reset the serializedValue variable
						serializedValue = serializedValue.Substring(startIndex);
					}
					// GetBuffer returns the whole internal buffer, including zero bytes past
					// Length. Those decode to trailing '\0' characters, which are trimmed here.
					// For example, 300 bytes written into a 512-byte buffer decode under UTF-8 to
					// 212 extra '\0' characters.
					returnValue = serializedValue.TrimEnd(new char[] { '\0' });
				}
			}

			return returnValue;
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Gets a the serialization directory that contains all possible XML serializers for the domain models used in the design surface.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected virtual DomainXmlSerializerDirectory Directory
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The directory is built on first use and reused for every later load and save
				// through this instance.
				if (this.directory == null)
				{
					this.directory = new DomainXmlSerializerDirectory();
					this.directory.AddBehavior(CoreDesignSurfaceSerializationBehavior.Instance);
					this.directory.AddBehavior(ORDesignerSerializationBehavior.Instance);
				}
				return this.directory;
			}
		}
		#endregion

		#region Overridables
		/// <summary>
		/// Gets a dictionary of domain model IDs and their <see cref="IMonikerResolver"/>.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> to use when creating resolvers.</param>
		/// <returns>A dictionary of domain model IDs and their <see cref="IMonikerResolver"/>.</returns>
		/// <remarks><para>Callers to this method should check to see if a resolver already exists in the store, and use the current value instead of reseting it to the new value.</para></remarks>
		protected internal virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			// New resolver instances are built on every call. SetupMonikerResolver keeps only
			// those whose domain model has none in the store yet.
			return new Dictionary<Guid, IMonikerResolver>
                {
                    {CoreDesignSurfaceDomainModel.DomainModelId, new CoreDesignSurfaceSerializationBehaviorMonikerResolver(store, this.Directory)},
                    {ORDesignerDomainModel.DomainModelId, new ORDesignerSerializationBehaviorMonikerResolver(store, this.Directory)}
                };
		}

		/// <summary>
		/// Adds and sets the serialization context on all resolvers returned from <see cref="GetMonikerResolvers"/> if they are <see cref="SimpleMonikerResolver"/> instances.
		/// </summary>
		/// <param name="serializationContext">The <see cref="SerializationContext"/> to use when resolving monikers.</param>
		/// <param name="store">The <see cref="Store"/> to use when serializing and deserializing the diagram or model.</param>
		protected virtual void SetupMonikerResolver(SerializationContext serializationContext, Store store)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			IDictionary<Guid, IMonikerResolver> resolvers = this.GetMonikerResolvers(store);
			foreach (KeyValuePair<Guid, IMonikerResolver> value in resolvers)
			{
				// A resolver already registered in the store takes precedence, so the fresh one
				// built by GetMonikerResolvers is discarded in that case.
				IMonikerResolver resolver = store.FindMonikerResolver(value.Key);
				if (resolver == null)
				{
					resolver = value.Value;
					store.AddMonikerResolver(value.Key, resolver);
				}
				// If the IMonikerResolver implementation is a SimpleMonikerResolver then we have to do some additional work here
				SimpleMonikerResolver simpleResolver = resolver as SimpleMonikerResolver;
				// The context is reassigned on every load, so a SimpleMonikerResolver resolves
				// against the file currently being read. Other resolver types receive no context.
				if (simpleResolver != null)
				{
					// Keep designer data for monikers
					simpleResolver.SerializationContext = serializationContext;
				}
			}
		}

		/// <summary>
		/// Checks for orphened shapes in the given <see cref="Diagram"/> instance.
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> to check.</param>
		/// <param name="serializationResult">The <see cref="SerializationResult"/> to report to.</param>
		/// <remarks><para>Orphened shapes happen when the serializer loaded a diagram in which elements reference an element that no longer exist.  This can happen through corruption, manual modification or if load the diagram without first loading the original element.</para></remarks>
		protected virtual void CheckForOrphanedShapes(Diagram diagram, SerializationResult serializationResult)
		{
			List<ShapeElement> orphanedShapes = new List<ShapeElement>();
			// Shapes are only collected during iteration. OnOrphaned runs afterwards, so shape
			// handlers do not act while the diagram is being iterated.
			diagram.IterateShapes(new OrphanedShapeIterator(orphanedShapes, diagram));

			foreach (ShapeElement orphanedShape in orphanedShapes)
			{
				// Handling stops at the first shape that records an error, so the remaining
				// orphans get no OnOrphaned call.
				if (serializationResult.Failed)
				{
					break;
				}

				// let the shape resolve the error in its own way.
				orphanedShape.OnOrphaned(serializationResult);
			}
		}

		#endregion

		#region Helper methods:
		/// <summary>
		/// Variant that reads from a caller-supplied stream, which the caller owns.
		/// XmlReaderSettings leaves CloseInput false, so the stream stays open. Length requires a
		/// seekable stream and counts the whole stream, not what remains after its current
		/// position. fileName is not checked, because it only names the transaction and the
		/// serialization context.
		/// </summary>
		internal virtual DataContext LoadModel(SerializationResult serializationResult, Partition partition, Stream stream, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}

			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			if (!partition.Store.TransactionActive)
			{
				throw new InvalidOperationException(ORDesignerDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}

			DataContext returnModelRoot = null;
			DomainClassXmlSerializer modelRootSerializer = this.Directory.GetSerializer(DataContext.DomainClassId);
			if (modelRootSerializer != null)
			{
				using (Transaction t = partition.Store.TransactionManager.BeginTransaction("Load Model from " + fileName, true))
				{
					SerializationContext context = new SerializationContext(this.Directory, fileName, serializationResult);
					this.SetupMonikerResolver(context, partition.Store);
					// The same 5-byte threshold as the file-based load applies.
					if (stream.Length > 5)
					{
						XmlReaderSettings readerSettings = new XmlReaderSettings();

						try
						{
							using (XmlReader reader = XmlReader.Create(stream, readerSettings))
							{
								reader.MoveToContent();
								returnModelRoot = modelRootSerializer.TryCreateInstance(context, reader, partition) as DataContext;
								if (returnModelRoot != null && !serializationResult.Failed)
								{
									DomainClassXmlSerializer modelSerializer = this.Directory.GetSerializer(returnModelRoot.GetDomainClass().Id);
									modelSerializer.ReadRootElement(context, returnModelRoot, reader, schemaResolver);
								}
							}
						}
						catch (XmlException ex)
						{
							SerializationUtilities.AddMessage(context, SerializationMessageKind.Error, ex);
						}
					}

					if (returnModelRoot == null && !serializationResult.Failed)
					{
						//create a default ModelRoot
						returnModelRoot = this.CreateModelHelper(partition);
					}

					if (t.IsActive)
					{
						t.Commit();
					}
				}
				// This has the same effect as the file-based load: validation is skipped on
				// failure or without a controller.
				if (serializationResult.Failed || validationController == null)
				{
					return returnModelRoot;
				}

				using (new SerializationValidationObserver(serializationResult, validationController))
				{
					validationController.Validate(partition, ValidationCategories.Load);
				}
			}

			return returnModelRoot;
		}
		#endregion

		#region Helper classes
		/// <summary>
		/// Copies validation messages into a SerializationResult while registered. It is used with
		/// a using block so that only messages from one Validate call are captured.
		/// </summary>
		private sealed class SerializationValidationObserver : ValidationMessageObserver, IDisposable
		{
			SerializationResult serializationResult;
			ValidationController validationController;

			internal SerializationValidationObserver(SerializationResult serializationResult, ValidationController validationController)
			{
				this.serializationResult = serializationResult;
				this.validationController = validationController;
				this.validationController.AddObserver(this);
			}

			/// <summary>
			/// The finalizer only drops the result reference. Unregistering from the controller
			/// happens only through an explicit Dispose.
			/// </summary>
			~SerializationValidationObserver()
			{
				this.Dispose(false);
			}

			protected override void OnValidationMessageAdded(ValidationMessage addedMessage)
			{
				// Messages are copied before the base handler runs. Once disposed,
				// serializationResult is null and nothing more is copied.
				if (addedMessage != null && this.serializationResult != null)
				{
					SerializationUtilities.AddValidationMessage(this.serializationResult, addedMessage);
				}
				base.OnValidationMessageAdded(addedMessage);
			}

			#region IDisposable methods
			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			private void Dispose(bool disposing)
			{
				if (disposing && this.validationController != null)
				{
					this.validationController.RemoveObserver(this);
					this.validationController = null;
				}
				this.serializationResult = null;
			}
			#endregion
		}

		private class OrphanedShapeIterator : Microsoft.VisualStudio.Modeling.Diagrams.IShapeIterator
		{
			private List<Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement> orphanedShapes;
			private Microsoft.VisualStudio.Modeling.Diagrams.Diagram diagram;

			internal OrphanedShapeIterator(List<Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement> orphanedShapes, Microsoft.VisualStudio.Modeling.Diagrams.Diagram diagram)
			{
				this.orphanedShapes = orphanedShapes;
				this.diagram = diagram;
			}

			#region IShapeIterator Members

			/// <summary>
			/// Only collects shapes; the decision to treat a shape as orphaned is left entirely to
			/// Diagram.IsOrphaned.
			/// </summary>
			public void OnShape(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape)
			{
				if (this.diagram.IsOrphaned(shape))
				{
					this.orphanedShapes.Add(shape);
				}
			}
			#endregion
		}
		#endregion
	}
}

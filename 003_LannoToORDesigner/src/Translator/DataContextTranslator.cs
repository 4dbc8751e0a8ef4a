/*
 * Converts a parsed DBML database description into a designer object model. ConvertToDataContext
 * creates a fresh model in the given partition and keeps its data context, and
 * ConvertDBMLDataContext then fills it in fixed passes: context settings and connection, one
 * entity class per table, inheritance subclasses, stored procedures and functions, each table's
 * default insert/update/delete methods, and finally associations. The order matters because later
 * passes look up what earlier passes created, by class name in the model or through the two
 * caches. typeCache maps type names to DBML types so associations can find their other end, and
 * functionCache maps DBML functions to designer methods so default methods can find their backing
 * procedure.
 */
#pragma warning disable 1591

namespace LannoTo.ORDesigner.Translator {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LannoTo.CodeGenerator;
	using LannoTo.CodeGenerator.Linq;
	using LannoTo.CodeGenerator.ObjectModel;
	using ObjectModel = LannoTo.ORDesigner.Extensibility;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VSDesigner;

	internal class DataContextTranslator {
		/// <summary>
		/// Set by ConvertToDataContext; the instance conversion methods all dereference it and
		/// assume that call has already run.
		/// </summary>
		private ObjectModel.IDataContext dataContext;
		/// <summary>
		/// Filled by ConvertDBMLFunction and read by ConvertDBMLDefaultMethod to find the method
		/// that backs a table's default insert, update or delete.
		/// </summary>
		private readonly Dictionary<LannoTo.CodeGenerator.ObjectModel.Function, ObjectModel.IMethod> functionCache;
		private readonly Partition partition;
		/// <summary>
		/// Holds table types and, through ConvertDBMLInheritance, their subtypes, keyed by type
		/// name; Add throws ArgumentException if two types share a name.
		/// </summary>
		private readonly Dictionary<string, LannoTo.CodeGenerator.ObjectModel.Type> typeCache;

		internal DataContextTranslator(Partition partition) {
			this.partition = partition;
			this.typeCache = new Dictionary<string, LannoTo.CodeGenerator.ObjectModel.Type>();
			this.functionCache = new Dictionary<LannoTo.CodeGenerator.ObjectModel.Function, ObjectModel.IMethod>();
		}

		/// <summary>
		/// For each association on the type that is a foreign key and whose target type is cached,
		/// adds a designer association from the parent class (the other type) to the child class
		/// (this type), then recurses into subtypes.
		/// </summary>
		internal void ConvertDBMLAssociations(LannoTo.CodeGenerator.ObjectModel.Type type) {
			foreach (LannoTo.CodeGenerator.ObjectModel.Association association in type.Associations) {
				if (association.Type != null) {
					ObjectModel.IDataClass dataClass = TranslatorUtils.FindDataClass(this.dataContext, type.Name);
					LannoTo.CodeGenerator.ObjectModel.Type otherType;
					// Only the foreign-key side creates an association; the matching reverse
					// association on the other type contributes only the child collection settings
					// below.
					if (((dataClass != null) && TranslatorUtils.ConvertNullable<bool>(association.IsForeignKey)) && this.typeCache.TryGetValue(association.Type, out otherType)) {
						LannoTo.CodeGenerator.ObjectModel.Association dbAssociation = TranslatorUtils.FindDBMLReverseAssociation(otherType, association.Name);
						ObjectModel.IDataClass parentClass = TranslatorUtils.FindDataClass(this.dataContext, otherType.Name);
						if (parentClass != null) {
							ObjectModel.IAssociation newAssociation = this.dataContext.ModelBuilder.AddAssociation(parentClass, dataClass);
							// The association is bidirectional exactly when the reverse
							// association is found by name on the other type.
							newAssociation.BiDirectional(dbAssociation != null);
							newAssociation.DeleteRule(TranslatorUtils.ConvertDeleteRule(association.DeleteRule));
							newAssociation.DeleteOnNull(TranslatorUtils.ConvertNullable<bool>(association.DeleteOnNull));
							if (dbAssociation != null) {
								// Cardinality is derived from both ends, so without a reverse
								// association it is left at whatever AddAssociation set.
								newAssociation.Cardinality(TranslatorUtils.ConvertRelationType(association.Cardinality, dbAssociation.Cardinality));
								newAssociation.ChildCollectionProperty.AccessModifier(TranslatorUtils.ConvertAccessModifier(dbAssociation.AccessModifier));
								newAssociation.ChildCollectionProperty.Name(TranslatorUtils.DenullifyString(dbAssociation.Member));
								newAssociation.ChildCollectionProperty.InheritanceModifier(TranslatorUtils.ConvertMemberModifier(dbAssociation.InheritanceModifier));
								TranslatorUtils.SetPropertyValue(newAssociation.ChildCollectionProperty, "DeleteRule", dbAssociation.DeleteRule);
								TranslatorUtils.SetPropertyValue(newAssociation.ChildCollectionProperty, "DeleteOnNull", dbAssociation.DeleteOnNull);
								TranslatorUtils.SetPropertyValue(newAssociation.ChildCollectionProperty, "Storage", dbAssociation.Storage);
							}
							newAssociation.ParentReferenceProperty.AccessModifier(TranslatorUtils.ConvertAccessModifier(association.AccessModifier));
							newAssociation.ParentReferenceProperty.Name(TranslatorUtils.DenullifyString(association.Member));
							newAssociation.ParentReferenceProperty.InheritanceModifier(TranslatorUtils.ConvertMemberModifier(association.InheritanceModifier));
							TranslatorUtils.SetPropertyValue(newAssociation.ParentReferenceProperty, "Storage", association.Storage);
							string otherKey = association.OtherKey;
							string thisKey = association.ThisKey;
							// FK source and target are set only when both key lists parse to the
							// same number of fields; two this-key fields against one other-key
							// field leaves both unset.
							if (Dbml.ParseKeyField(otherKey).Length == Dbml.ParseKeyField(thisKey).Length) {
								newAssociation.FKSource(TranslatorUtils.DenullifyString(thisKey));
								newAssociation.FKTarget(TranslatorUtils.DenullifyString(otherKey));
							}
						}
					}
				}
			}
			// Subtypes are visited so that associations declared on derived types, which
			// ConvertDBMLInheritance also cached, are converted too.
			if (type.SubTypes.Count() > 0) {
				foreach (LannoTo.CodeGenerator.ObjectModel.Type subType in type.SubTypes) {
					this.ConvertDBMLAssociations(subType);
				}
			}
		}

		/// <summary>
		/// Copies one DBML column onto a designer member property; AutoSync and UpdateCheck go
		/// through the concrete MemberProperty class, so any other IMemberProperty implementation
		/// fails the cast.
		/// </summary>
		private static void ConvertDBMLColumn(LannoTo.CodeGenerator.ObjectModel.Column column, ObjectModel.IMemberProperty property) {
			property.AccessModifier(TranslatorUtils.ConvertAccessModifier(column.AccessModifier));
			((MemberProperty)property).AutoSync = column.AutoSync;
			property.Nullable(column.CanBeNull);
			property.ServerType(TranslatorUtils.DenullifyString(column.DbType));
			property.Autogenerated(column.IsDbGenerated);
			property.DelayLoaded(column.IsDelayLoaded);
			property.PrimaryKey(column.IsPrimaryKey);
			property.ReadOnly(column.IsReadOnly);
			property.TimeStamp(column.IsVersion);
			// Name takes the member as given, while Source below is passed through
			// DenullifyString.
			property.Name(column.Member);
			property.InheritanceModifier(TranslatorUtils.ConvertMemberModifier(column.InheritanceModifier));
			property.Source(TranslatorUtils.DenullifyString(column.Name));
			property.Type(column.Type);
			((MemberProperty)property).UpdateCheck = column.UpdateCheck;
			TranslatorUtils.SetPropertyValue(property, "Expression", column.Expression);
			TranslatorUtils.SetPropertyValue(property, "Member", column.Member);
			TranslatorUtils.SetPropertyValue(property, "Storage", column.Storage);
		}

		/// <summary>
		/// Does nothing when the database has no connection; otherwise the provider falls back to
		/// System.Data.SqlClient when unset.
		/// </summary>
		private static void ConvertDBMLConnection(IDatabase db, ObjectModel.IObject designConnection) {
			if (db.Connection != null) {
				designConnection.ConnectionString(TranslatorUtils.DenullifyString(db.Connection.ConnectionString));
				designConnection.Provider((db.Connection.Provider != null) ? db.Connection.Provider : "System.Data.SqlClient");
				// In AppSettings mode the settings object is fixed to Web.config; other modes
				// except NoSettings keep the object name from the DBML.
				if (db.Connection.Mode != LannoTo.CodeGenerator.ConnectionMode.NoSettings) {
					designConnection.SettingsPropertyName(TranslatorUtils.DenullifyString(db.Connection.SettingsPropertyName));
					if (db.Connection.Mode == LannoTo.CodeGenerator.ConnectionMode.AppSettings) {
						designConnection.SettingsObjectName("Web.config");
					} else {
						designConnection.SettingsObjectName(db.Connection.SettingsObjectName);
					}
				}
				// The application-settings flag is true for every mode except NoSettings.
				designConnection.ApplicationSettings(db.Connection.Mode != LannoTo.CodeGenerator.ConnectionMode.NoSettings);
			}
		}

		/// <summary>
		/// Runs the conversion passes against this.dataContext and returns that same object.
		/// </summary>
		private LannoTo.ORDesigner.Extensibility.IDataContext ConvertDBMLDataContext(LannoTo.CodeGenerator.ObjectModel.Database database) {
			this.dataContext.AccessModifier(TranslatorUtils.ConvertAccessModifier(database.AccessModifier));
			((DataContext)this.dataContext).BaseType = database.BaseType;
			this.dataContext.Name(TranslatorUtils.DenullifyString(database.Class));
			this.dataContext.ContextNamespace(TranslatorUtils.DenullifyString(database.ContextNamespace));
			this.dataContext.EntityNamespace(TranslatorUtils.DenullifyString(database.EntityNamespace));
			this.dataContext.InheritanceModifier(TranslatorUtils.ConvertClassModifier(database.InheritanceModifier));
			this.dataContext.SerializationMode(TranslatorUtils.ConvertSerializationMode(database.Serialization));
			this.dataContext.DatabaseName(TranslatorUtils.DenullifyString(database.Name));
			TranslatorUtils.SetPropertyValue(this.dataContext, "ExternalMapping", database.ExternalMapping);
			TranslatorUtils.SetPropertyValue(this.dataContext, "Provider", database.Provider);
			TranslatorUtils.SetPropertyValue(this.dataContext, "EntityBase", database.EntityBase);
			if (database.Connection != null) {
				ConvertDBMLConnection(database, this.dataContext.Connection);
			}
			// Entity classes are created and their types cached before anything else, since the
			// inheritance, default-method and association passes all look them up.
			foreach (LannoTo.CodeGenerator.ObjectModel.Table table in database.Tables) {
				if (table.Type != null) {
					this.ConvertDBMLEntityClass(table);
					this.typeCache.Add(table.Type.Name, table.Type);
				}
			}
			// Only tables whose type has subtypes take part; the base class gets a denullified
			// discriminator value, replacing the raw one set when it was created.
			foreach (LannoTo.CodeGenerator.ObjectModel.Table table in database.Tables) {
				if ((table.Type != null) && (table.Type.SubTypes.Count > 0)) {
					ObjectModel.IDataClass baseClass = TranslatorUtils.FindDataClass(this.dataContext, table.Type.Name);
					if (baseClass != null) {
						baseClass.DiscriminatorValue(TranslatorUtils.DenullifyString(table.Type.InheritanceCode));
						this.ConvertDBMLInheritance(table.Type, baseClass);
					}
				}
			}
			// Functions are converted before default methods so functionCache already holds every
			// mapped function.
			foreach (LannoTo.CodeGenerator.ObjectModel.Function function in database.Functions) {
				this.ConvertDBMLFunction(function);
			}
			foreach (LannoTo.CodeGenerator.ObjectModel.Table table in database.Tables) {
				if (table.Type != null) {
					ObjectModel.IDataClass dataClass = TranslatorUtils.FindDataClass(this.dataContext, table.Type.Name);
					if (dataClass != null) {
						if (table.InsertFunction != null) {
							this.ConvertDBMLDefaultMethod(table.InsertFunction, dataClass, RelatedMethodType.InsertMethod);
						}
						if (table.UpdateFunction != null) {
							this.ConvertDBMLDefaultMethod(table.UpdateFunction, dataClass, RelatedMethodType.UpdateMethod);
						}
						if (table.DeleteFunction != null) {
							this.ConvertDBMLDefaultMethod(table.DeleteFunction, dataClass, RelatedMethodType.DeleteMethod);
						}
					}
				}
			}
			// Associations come last because both ends, including subtypes, must already exist in
			// the model and in typeCache.
			foreach (LannoTo.CodeGenerator.ObjectModel.Table table in database.Tables) {
				if (table.Type != null) {
					this.ConvertDBMLAssociations(table.Type);
				}
			}
			return this.dataContext;
		}

		/// <summary>
		/// Creates a default stored-procedure method of the given kind for the class. Only when the
		/// mapped function was converted earlier does it get a backing method, a derived name and
		/// parameters; otherwise it keeps just the class, access modifier, default flag and method
		/// type.
		/// </summary>
		internal void ConvertDBMLDefaultMethod(LannoTo.CodeGenerator.ObjectModel.TableFunction function, ObjectModel.IDataClass dataClass, RelatedMethodType methodType) {
			ObjectModel.IMethod method = this.dataContext.Methods.CreateStoredProcedure();
			method.RelatedClass = dataClass;
			method.AccessModifier(TranslatorUtils.ConvertAccessModifier(function.AccessModifier));
			method.IsDefault(true);
			method.MethodType(methodType);
			ObjectModel.IMethod backingMethod = null;
			if ((function.MappedFunction != null) && this.functionCache.TryGetValue(function.MappedFunction, out backingMethod)) {
				method.BackingMethod = backingMethod;
				method.Name(TranslatorUtils.GetDefaultMethodName(method));
				TranslatorUtils.SetPropertyValue(method, "AccessModifier", function.AccessModifier);
				// Each backing parameter is copied, then mapped to a class property through the
				// DBML argument with the same parameter name.
				foreach (ObjectModel.IParameter parameter in method.BackingMethod.Parameters.Items) {
					ObjectModel.IParameter newParameter = method.Parameters.CreateClass();
					newParameter.CLRType(parameter.CLRType());
					newParameter.Name(parameter.Name());
					newParameter.Version(parameter.Version());
					newParameter.Direction(parameter.Direction());
					foreach (LannoTo.CodeGenerator.ObjectModel.TableFunctionParameter argument in function.Arguments) {
						if (LannoTo.ORDesigner.Common.StringUtil.EqualValue(argument.ParameterName, newParameter.Name())) {
							ObjectModel.IMemberProperty property = TranslatorUtils.FindMemberProperty(dataClass, argument.Member);
							// If the argument names no property of the class, the search stops and
							// the parameter stays unmapped, keeping the backing method's version.
							if (property == null) {
								break;
							}
							newParameter.MappedProperty = property;
							newParameter.Version(TranslatorUtils.ConvertParameterVersion(argument.Version));
							break;
						}
					}
				}
				TranslatorUtils.SetPropertyValue(method, "Return", function.Return);
			}
		}

		private void ConvertDBMLEntityClass(LannoTo.CodeGenerator.ObjectModel.Table table) {
			if (table.Type != null) {
				ObjectModel.IDataClass dataClass = this.dataContext.DataClasses.CreateClass();
				ConvertDBMLNonEntityClass(table.Type, dataClass);
				dataClass.Source(TranslatorUtils.DenullifyString(table.Name));
				dataClass.IsEntityClass(true);
				dataClass.MemberName(table.Member);
				TranslatorUtils.SetPropertyValue(dataClass, "AccessModifier", table.AccessModifier);
				TranslatorUtils.SetPropertyValue(dataClass, "Modifier", table.Modifier);
				if (LannoTo.ORDesigner.Common.StringUtil.EmptyOrSpace(dataClass.MemberName())) {
					DataClass.UpdateMemberNameProperty(dataClass as DataClass, this.dataContext as DataContext);
				}
			}
		}

		/// <summary>
		/// Turns one DBML function into a designer stored-procedure method; the cast means only the
		/// concrete Function type is accepted.
		/// </summary>
		private void ConvertDBMLFunction(IFunction func) {
			LannoTo.CodeGenerator.ObjectModel.Function function = (LannoTo.CodeGenerator.ObjectModel.Function)func;
			ObjectModel.IMethod method = this.dataContext.Methods.CreateStoredProcedure();
			method.AccessModifier(TranslatorUtils.ConvertAccessModifier(function.AccessModifier));
			method.Name(TranslatorUtils.DenullifyString(function.Method));
			method.InheritanceModifier(TranslatorUtils.ConvertMemberModifier(function.Modifier));
			method.DBSProcName(TranslatorUtils.DenullifyString(function.Name));
			// A return value with no result types makes the method scalar; composable functions,
			// and those with neither return value nor result types, are flagged as functions. For
			// example, Return null and no Types gives IsScalar false and IsFunction true.
			method.IsScalar((function.Return != null) && (function.Types.Count() == 0));
			if (TranslatorUtils.ConvertNullable<bool>(function.IsComposable) || ((function.Return == null) && (function.Types.Count() == 0))) {
				method.IsFunction(true);
			}
			TranslatorUtils.SetPropertyValue(method, "HasMultipleResults", function.HasMultipleResults);
			if (function.Types.Count() > 1) {
				List<LannoTo.CodeGenerator.ObjectModel.Type> list = new List<LannoTo.CodeGenerator.ObjectModel.Type>();
				// Every result type after the first is copied; Types[0] is used as the related
				// class below.
				for (int i = 1; i < function.Types.Count(); i++) {
					list.Add(function.Types[i]);
				}
				TranslatorUtils.SetPropertyValue(method, "OtherTypes", list);
			}
			foreach (LannoTo.CodeGenerator.ObjectModel.Parameter parameter in function.Parameters) {
				ObjectModel.IParameter param = method.Parameters.CreateClass();
				ConvertDBMLFunctionParameter(parameter, param);
			}
			// The return value is modelled as an extra parameter with Return direction, added
			// after the declared parameters.
			if (function.Return != null) {
				TranslatorUtils.SetPropertyValue(method, "DbType", function.Return.DbType);
				ObjectModel.IParameter returnParameter = method.Parameters.CreateClass();
				returnParameter.CLRType(function.Return.Type);
				((MethodParameter)returnParameter).Direction = ParameterDirection.Return;
			}
			// The indexer overwrites any earlier entry for the same function instead of throwing.
			this.functionCache[function] = method;
			// The first result type becomes the related class; when no class of that name exists
			// yet, a non-entity class is built from the type.
			if (function.Types.Count() != 0) {
				DataClass dataClass = (DataClass)TranslatorUtils.FindDataClass(this.dataContext, function.Types[0].Name);
				if (dataClass == null) {
					dataClass = (DataClass)this.dataContext.DataClasses.CreateClass();
					ConvertDBMLNonEntityClass(function.Types[0], dataClass);
				}
				method.RelatedClass = dataClass;
			}
		}

		/// <summary>
		/// Copies a DBML parameter onto a designer parameter: the DBML Name becomes the database
		/// name and ParameterName the code name.
		/// </summary>
		internal static void ConvertDBMLFunctionParameter(LannoTo.CodeGenerator.ObjectModel.Parameter param, ObjectModel.IParameter parameter) {
			parameter.DBType(TranslatorUtils.DenullifyString(param.DbType));
			parameter.Direction(param.Direction);
			parameter.DBName(TranslatorUtils.DenullifyString(param.Name));
			parameter.Name(TranslatorUtils.DenullifyString(param.ParameterName));
			parameter.CLRType(param.Type);
		}

		/// <summary>
		/// Recursively creates one entity subclass per subtype, sharing the base class's table
		/// source, caching the subtype by name and linking it to its base through AddInheritance.
		/// </summary>
		internal void ConvertDBMLInheritance(IType type, ObjectModel.IDataClass baseClass) {
			if (type != null) {
				foreach (LannoTo.CodeGenerator.ObjectModel.Type subType in type.SubTypes) {
					ObjectModel.IDataClass subClass = this.dataContext.DataClasses.CreateClass();
					ConvertDBMLNonEntityClass(subType, subClass);
					subClass.IsEntityClass(true);
					subClass.Source(TranslatorUtils.DenullifyString(baseClass.Source()));
					this.typeCache.Add(subType.Name, subType);
					this.dataContext.ModelBuilder.AddInheritance(baseClass, subClass);
					if (subType.SubTypes.Count > 0) {
						this.ConvertDBMLInheritance(subType, subClass);
					}
				}
			}
		}

		/// <summary>
		/// Copies a DBML type's class settings and adds one member property per column; callers
		/// that want an entity class set IsEntityClass(true) afterwards, overriding the false set
		/// here.
		/// </summary>
		internal static void ConvertDBMLNonEntityClass(IType type, ObjectModel.IDataClass dataClass) {
			dataClass.AccessModifier(TranslatorUtils.ConvertAccessModifier(type.AccessModifier));
			dataClass.Name(type.Name);
			dataClass.IsEntityClass(false);
			dataClass.DiscriminatorValue(type.InheritanceCode);
			dataClass.InheritanceModifier(TranslatorUtils.ConvertClassModifier(type.InheritanceModifier));
			if (TranslatorUtils.ConvertNullable<bool>(type.IsInheritanceDefault)) {
				((DataClass)dataClass).MakeInheritanceDefault();
			}
			foreach (LannoTo.CodeGenerator.ObjectModel.Column column in type.Columns) {
				ObjectModel.IMemberProperty property = dataClass.Properties.CreateClass();
				ConvertDBMLColumn(column, property);
				// Each column flagged as discriminator replaces the discriminator column, so with
				// several flagged columns the last one wins.
				if (TranslatorUtils.ConvertNullable<bool>(column.IsDiscriminator)) {
					dataClass.DiscriminatorColumn(TranslatorUtils.DenullifyString(column.Member));
				}
			}
		}

		/// <summary>
		/// Entry point: each call creates a new model in the partition and replaces the stored data
		/// context before converting into it.
		/// </summary>
		internal LannoTo.ORDesigner.Extensibility.IDataContext ConvertToDataContext(LannoTo.CodeGenerator.ObjectModel.Database database) {
			ObjectModel.IDataClassDesigners iDataClassDesigners = Services.IDataClassDesigners;
			this.dataContext = iDataClassDesigners.CreateModel(this.partition).ObjectModel;
			return this.ConvertDBMLDataContext(database);
		}
	}
}
#pragma warning restore 1591

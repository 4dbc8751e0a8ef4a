/*
 * Supplies the drop-down names and values for the designer's inheritance, access, class and
 * lazy-loading properties by overriding GetNames and GetValues of LanguageDependentConverter.
 * Names are picked by the current code provider, C# keywords or VB keywords, and otherwise come
 * from the inherited GetNamesFromTypeConverter. Each names array lines up index for index with its
 * values array, so reordering one without the other shows the wrong keyword for a value. The
 * access and lazy converters also inspect the selected object or objects, offering a shorter list
 * where only some values apply.
 */
namespace LannoTo.ORDesigner.UI {
    using System;


    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Linq;
    using LannoTo.CodeGenerator;
    using LannoTo.ORDesigner.Common;



    class MemberModifierConverter : LanguageDependentConverter {
        /// <summary>
        /// Index-aligned with both name arrays below: entry 3, Override, shows as "override" in C#
        /// and "Overrides" in VB.
        /// </summary>
        private static readonly object[] _values = new object[] {
            MemberModifier.None,MemberModifier.New,MemberModifier.NewVirtual,MemberModifier.Override,MemberModifier.Virtual
        };
        private static readonly string[] _csMemberNames = new string[] {
            Resources.ResourceStrings.InheritanceMod_None, "new", "new virtual", "override", "virtual" 
        };

        private static readonly string[] _vbMemberNames = new string[] {
            Resources.ResourceStrings.InheritanceMod_None, "Shadows", "Shadows Overridable", "Overrides", "Overridable"
        };

         

        protected override string[] GetNames(ITypeDescriptorContext context) {
            if (CodeGenUtils.IsCSharpCodeProvider(this.Provider)) {
                return _csMemberNames;
            }
            if (CodeGenUtils.IsVBCodeProvider(this.Provider)) {
                return _vbMemberNames;
            }
            return GetNamesFromTypeConverter(typeof(MemberModifier), context);
        }

        protected override object[] GetValues(ITypeDescriptorContext context) {
            return _values;
        }

    }

    internal class AccessModifierConverter : LanguageDependentConverter {
        private static readonly object[] _limitedValues = new object[] { AccessModifier.Public, AccessModifier.Internal };
		
		private static readonly object[] _values = new object[] { AccessModifier.Public,AccessModifier.Internal,AccessModifier.Private,AccessModifier.Protected,AccessModifier.ProtectedInternal };
		private static readonly string[] _cslimitedNames = new string[] { "public", "internal" };
		private static readonly string[] _csNames = new string[] { "public", "internal", "private", "protected", "protected internal" };

		private static readonly string[] _vblimitedNames = new string[] { "Public", "Friend" };
		private static readonly string[] _vbNames = new string[]{ "Public", "Friend", "Private", "Protected", "Protected Friend" };

		/// <summary>
		/// Maps a modifier to its keyword by finding its position in _values and reading the same
		/// position in the C# or VB list. For example, Protected sits at index 3 and gives
		/// "protected" or "Protected". With any other provider the enum name is returned.
		/// </summary>
		internal static string ConvertToString(AccessModifier modifier) {
			CodeDomProvider codeDomProvider;
			codeDomProvider = LannoTo.ORDesigner.VSDesignerWrap.DesignUtil.GetCodeDomProvider();
			string[] names = null;
			if (LannoTo.ORDesigner.Common.CodeGenUtils.IsCSharpCodeProvider(codeDomProvider)) {
				names = _csNames;
			}
			if (LannoTo.ORDesigner.Common.CodeGenUtils.IsVBCodeProvider(codeDomProvider)) {
				names = _vbNames;
			}
			if (names == null) {
				return modifier.ToString();
			}
			int index = Array.IndexOf(_values, modifier);
			return names[index];
		}

		/// <summary>
		/// Returns false when there is no context or no selected instance. A single selection is
		/// tested directly. A multi-selection arrives as an object[] and matches only if every
		/// element does, so an empty array counts as a match.
		/// </summary>
		internal static bool AllInstancesMatch(ITypeDescriptorContext context, Predicate<object> matchCondition) {
			if(context == null 
			    || context.Instance == null) {
				return false;
			}
			if(!IsMultipleSelection(context)) {
				return matchCondition(context.Instance);
			}
			object[] instances =  context.Instance as object[];
			if(instances != null) {
				foreach(object instance in instances) {
					if(!matchCondition(instance)) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Association-like selections (association properties, class shapes, copy closures and
		/// diagrams) are limited to public and internal, and anything else gets all five keywords.
		/// With no context, AllInstancesMatch returns false, so the full list is offered.
		/// </summary>
		protected override string[] GetNames(ITypeDescriptorContext context) {
			bool isAssociationsOnly = AllInstancesMatch(context,
			                                            o => {
			                                            	return o is AssociationProperty || o is ClassShape || o is ORDesignerCopyClosure ||o is ORDesignerDiagram;
			                                            });
			// A multi-selection mixing association-like and other objects passes neither test and
			// falls through to the full list below.
			if(IsMultipleSelection(context)) {
				if(isAssociationsOnly) {
					if (LannoTo.ORDesigner.Common.CodeGenUtils.IsCSharpCodeProvider(this.Provider)) {
						return _cslimitedNames;
					}
					if (LannoTo.ORDesigner.Common.CodeGenUtils.IsVBCodeProvider(this.Provider)) {
						return _vblimitedNames;
					}
				}
				if(AllInstancesMatch(context,
				                     o => {
				                     	return !(o is AssociationProperty) && !(o is ClassShape) && !(o is ORDesignerCopyClosure) && !(o is ORDesignerDiagram);
				                     })) {
					if (LannoTo.ORDesigner.Common.CodeGenUtils.IsCSharpCodeProvider(this.Provider)) {
						return _csNames;
					}
					if (LannoTo.ORDesigner.Common.CodeGenUtils.IsVBCodeProvider(this.Provider)) {
						return _vbNames;
					}
				}
			}
			if(!isAssociationsOnly) {
			    if (LannoTo.ORDesigner.Common.CodeGenUtils.IsCSharpCodeProvider(this.Provider)) {
					return _csNames;
				}
				if (LannoTo.ORDesigner.Common.CodeGenUtils.IsVBCodeProvider(this.Provider)) {
					return _vbNames;
				}
			}
			
			// With a C# or VB provider this is reached only for a single association-like
			// selection, since multi-selections have already returned above.
			if (LannoTo.ORDesigner.Common.CodeGenUtils.IsCSharpCodeProvider(this.Provider)) {
					return _cslimitedNames;
				}
				if (LannoTo.ORDesigner.Common.CodeGenUtils.IsVBCodeProvider(this.Provider)) {
					return _vblimitedNames;
				}
			
			
			// Other providers get the names from the inherited type-converter lookup.
			return GetNamesFromTypeConverter(typeof(AccessModifier),context);
		}

		/// <summary>
		/// Mirrors GetNames so the values stay aligned with the names shown. Association-like
		/// selections get _limitedValues, whose two entries match "public"/"internal" or
		/// "Public"/"Friend". Every other case, including a mixed selection or a null context, gets
		/// all five values.
		/// </summary>
		protected override object[] GetValues(ITypeDescriptorContext context) {
			bool isAssociationsOnly = AllInstancesMatch(context,
			                                            o => o is AssociationProperty || o is ClassShape || o is ORDesignerCopyClosure ||o is ORDesignerDiagram);
			if(IsMultipleSelection(context)) {
				if(isAssociationsOnly) {
					return _limitedValues;
				}
				if(AllInstancesMatch(context,
				                     o =>  !(o is AssociationProperty) && !(o is ClassShape) && !(o is ORDesignerCopyClosure)))  {
					return _values;
				}
				// A mixed multi-selection offers the full list, as GetNames does.
				return _values;
			}
			if(!isAssociationsOnly) {
				return _values;
			}
			return _limitedValues;
		    
			
		    
		}


		/// <summary>
		/// A multi-selection is recognised only by the instance being an object[].
		/// </summary>
		internal static bool IsMultipleSelection(ITypeDescriptorContext context) {
			return (context != null && context.Instance != null && context.Instance is object[]);
		}
	}

    class ClassModifierConverter : LanguageDependentConverter {
        private static readonly object[] _values = new object[] {
             ClassModifier.None, ClassModifier.MustInherit, ClassModifier.NotInheritable
        };
        /// <summary>
        /// Aligned with _values: MustInherit and NotInheritable correspond to the C# abstract and
        /// sealed entries.
        /// </summary>
        private static readonly string[] _vbClassNames = new string[] {
            Resources.ResourceStrings.InheritanceMod_None, "MustInherit", "NotInheritable" 
        };

        private static readonly string[] _csClassNames = new string[] {
            Resources.ResourceStrings.InheritanceMod_None, "abstract", "sealed" 
        };
     

        protected override string[] GetNames(ITypeDescriptorContext context) {
            if (CodeGenUtils.IsCSharpCodeProvider(this.Provider)) {
                return _csClassNames;
            }
            if (CodeGenUtils.IsVBCodeProvider(this.Provider)) {
                return _vbClassNames;
            }
            return GetNamesFromTypeConverter(typeof(ClassModifier), context);
        }

        protected override object[] GetValues(ITypeDescriptorContext context) {
            return _values;
        }

    }

    class LazyConverter : LanguageDependentConverter {
        /// <summary>
        /// Data classes, class shapes and unrecognised instances get None, No and Yes. Associations
        /// get further choices only when their data context's mapping type is not SQL.
        /// </summary>
        protected override string[] GetNames(ITypeDescriptorContext context) {
            if(context.Instance is DataClass || context.Instance is ClassShape) {
                return new string[] {
                    Properties.UIStrings.None,
                    LannoTo.CodeGenerator.NHibernate.Lazy.No.ToString(),
                    LannoTo.CodeGenerator.NHibernate.Lazy.Yes.ToString()
                };
            } else if(context.Instance is AssociationProperty) {
                DataContext dc = DiagramUtils.GetDataContext((AssociationProperty)context.Instance);
                if (dc.MappingType != LannoTo.CodeGenerator.MappingType.SQL) {
                    var reverseAss = ((AssociationProperty)context.Instance).ReverseAssociation;
                    var forwardAss = ((AssociationProperty)context.Instance).ForwardAssociation;
                    // The reverse association is checked first: many-to-many adds Extra, and
                    // one-to-one replaces No with False and NoProxy. A reverse association of any
                    // other cardinality falls through to the forward check.
                    if (reverseAss != null) {
                        if (reverseAss.Cardinality == CardinalityEnum.ManyToMany)
                        {
                            return new string[] {
                                Properties.UIStrings.None,
                                LannoTo.CodeGenerator.NHibernate.Lazy.No.ToString(),
                                LannoTo.CodeGenerator.NHibernate.Lazy.Yes.ToString(),
                                LannoTo.CodeGenerator.NHibernate.Lazy.Extra.ToString()
                            };
                        }
                        else if (reverseAss.Cardinality == CardinalityEnum.OneToOne) {
                            return new string[] {
                                Properties.UIStrings.None,                                
                                LannoTo.CodeGenerator.NHibernate.Lazy.Yes.ToString(),
                                LannoTo.CodeGenerator.NHibernate.Lazy.False.ToString(),
                                LannoTo.CodeGenerator.NHibernate.Lazy.NoProxy.ToString()
                            };
                        }
                    }
                    // A forward many-to-many or one-to-one association gets the same None, Yes,
                    // False, NoProxy set as a reverse one-to-one.
                    if (forwardAss != null) {
                        if (forwardAss.Cardinality == CardinalityEnum.ManyToMany
                        || forwardAss.Cardinality == CardinalityEnum.OneToOne) {
                            return new string[] {
                                Properties.UIStrings.None,
                                LannoTo.CodeGenerator.NHibernate.Lazy.Yes.ToString(),
                                LannoTo.CodeGenerator.NHibernate.Lazy.False.ToString(),
                                LannoTo.CodeGenerator.NHibernate.Lazy.NoProxy.ToString()
                            };
                        }
                    }
                }
                return new string[] {
                        Properties.UIStrings.None,
                        LannoTo.CodeGenerator.NHibernate.Lazy.No.ToString(),
                        LannoTo.CodeGenerator.NHibernate.Lazy.Yes.ToString()
                    };
            }
            return new string[] {
                        Properties.UIStrings.None,
                        LannoTo.CodeGenerator.NHibernate.Lazy.No.ToString(),
                        LannoTo.CodeGenerator.NHibernate.Lazy.Yes.ToString()
                    };
        }

        /// <summary>
        /// Rebuilds the values from GetNames so both lists share order and length. The localized
        /// None entry maps to Lazy.None, and every other name is parsed back with Enum.Parse, which
        /// works because those names came from the enum's own ToString.
        /// </summary>
        protected override object[] GetValues(ITypeDescriptorContext context) {
            string[] names = GetNames(context);
            object[] values = names.Select(o => o == Properties.UIStrings.None ? (object)LannoTo.CodeGenerator.NHibernate.Lazy.None : (object)Enum.Parse(typeof(LannoTo.CodeGenerator.NHibernate.Lazy), o)).ToArray();
            return values;
        }

    }
}

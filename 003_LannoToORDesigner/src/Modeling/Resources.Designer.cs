namespace LannoTo.ORDesigner.Modeling {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        internal static string AllowsDuplicatesIsTrueOnEmbeddingRelationship {
            get {
                return ResourceManager.GetString("AllowsDuplicatesIsTrueOnEmbeddingRelationship", resourceCulture);
            }
        }
        internal static string AllowsDuplicatesMustMatchBaseRelationship {
            get {
                return ResourceManager.GetString("AllowsDuplicatesMustMatchBaseRelationship", resourceCulture);
            }
        }
        internal static string AllowsDuplicatesNotAllowedOnOneRelationship {
            get {
                return ResourceManager.GetString("AllowsDuplicatesNotAllowedOnOneRelationship", resourceCulture);
            }
        }
        internal static string ArgumentDuplicateDictionaryKey {
            get {
                return ResourceManager.GetString("ArgumentDuplicateDictionaryKey", resourceCulture);
            }
        }
        internal static string ArgumentGuidArrayTooShort {
            get {
                return ResourceManager.GetString("ArgumentGuidArrayTooShort", resourceCulture);
            }
        }
        internal static string ArgumentGuidEmpty {
            get {
                return ResourceManager.GetString("ArgumentGuidEmpty", resourceCulture);
            }
        }
        internal static string ArgumentInvalid {
            get {
                return ResourceManager.GetString("ArgumentInvalid", resourceCulture);
            }
        }
        internal static string ArgumentInvalidType {
            get {
                return ResourceManager.GetString("ArgumentInvalidType", resourceCulture);
            }
        }
        internal static string ArgumentInvalidUniqueNameProvider {
            get {
                return ResourceManager.GetString("ArgumentInvalidUniqueNameProvider", resourceCulture);
            }
        }
        internal static string ArgumentNotSerializable {
            get {
                return ResourceManager.GetString("ArgumentNotSerializable", resourceCulture);
            }
        }
        internal static string ArgumentStringNullOrEmpty {
            get {
                return ResourceManager.GetString("ArgumentStringNullOrEmpty", resourceCulture);
            }
        }
        internal static string ArrayIsTooShort {
            get {
                return ResourceManager.GetString("ArrayIsTooShort", resourceCulture);
            }
        }
        internal static string ArrayTypeMismatch {
            get {
                return ResourceManager.GetString("ArrayTypeMismatch", resourceCulture);
            }
        }
        internal static string AttemptToResolveUnresolvableLink {
            get {
                return ResourceManager.GetString("AttemptToResolveUnresolvableLink", resourceCulture);
            }
        }
        internal static string BaseDerivedRoleSettingsMismatch {
            get {
                return ResourceManager.GetString("BaseDerivedRoleSettingsMismatch", resourceCulture);
            }
        }
        internal static string CannotDeleteExistingLink {
            get {
                return ResourceManager.GetString("CannotDeleteExistingLink", resourceCulture);
            }
        }
        internal static string CannotMoveDeletedElement {
            get {
                return ResourceManager.GetString("CannotMoveDeletedElement", resourceCulture);
            }
        }
        internal static string CannotMoveElement {
            get {
                return ResourceManager.GetString("CannotMoveElement", resourceCulture);
            }
        }
        internal static string CannotRedo {
            get {
                return ResourceManager.GetString("CannotRedo", resourceCulture);
            }
        }
        internal static string CannotRedoDeleteElement {
            get {
                return ResourceManager.GetString("CannotRedoDeleteElement", resourceCulture);
            }
        }
        internal static string CannotRedoMoveElement {
            get {
                return ResourceManager.GetString("CannotRedoMoveElement", resourceCulture);
            }
        }
        internal static string CannotRedoResurrectElement {
            get {
                return ResourceManager.GetString("CannotRedoResurrectElement", resourceCulture);
            }
        }
        internal static string CannotResolveMonikerOrRolePlayer {
            get {
                return ResourceManager.GetString("CannotResolveMonikerOrRolePlayer", resourceCulture);
            }
        }
        internal static string CannotResolveTargetRolePlayer {
            get {
                return ResourceManager.GetString("CannotResolveTargetRolePlayer", resourceCulture);
            }
        }
        internal static string CannotSetPropertyOnDeletedElement {
            get {
                return ResourceManager.GetString("CannotSetPropertyOnDeletedElement", resourceCulture);
            }
        }
        internal static string CannotSetValueOfCalculatedProperty {
            get {
                return ResourceManager.GetString("CannotSetValueOfCalculatedProperty", resourceCulture);
            }
        }
        internal static string CannotTraverseWithNullProperty {
            get {
                return ResourceManager.GetString("CannotTraverseWithNullProperty", resourceCulture);
            }
        }
        internal static string CannotUndo {
            get {
                return ResourceManager.GetString("CannotUndo", resourceCulture);
            }
        }
        internal static string CannotUndoAddElement {
            get {
                return ResourceManager.GetString("CannotUndoAddElement", resourceCulture);
            }
        }
        internal static string CannotUndoAddElementLink {
            get {
                return ResourceManager.GetString("CannotUndoAddElementLink", resourceCulture);
            }
        }
        internal static string CannotUndoChangeElement {
            get {
                return ResourceManager.GetString("CannotUndoChangeElement", resourceCulture);
            }
        }
        internal static string CannotUndoDeleteElement {
            get {
                return ResourceManager.GetString("CannotUndoDeleteElement", resourceCulture);
            }
        }
        internal static string CannotUndoMoveElement {
            get {
                return ResourceManager.GetString("CannotUndoMoveElement", resourceCulture);
            }
        }
        internal static string CircularInheritance {
            get {
                return ResourceManager.GetString("CircularInheritance", resourceCulture);
            }
        }
        internal static string CollectionWasModifiedDuringEnumeration {
            get {
                return ResourceManager.GetString("CollectionWasModifiedDuringEnumeration", resourceCulture);
            }
        }
        internal static string CommitNestedBeforeParent {
            get {
                return ResourceManager.GetString("CommitNestedBeforeParent", resourceCulture);
            }
        }
        internal static string ContextStackIsEmpty {
            get {
                return ResourceManager.GetString("ContextStackIsEmpty", resourceCulture);
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string DeletedElementNotFound {
            get {
                return ResourceManager.GetString("DeletedElementNotFound", resourceCulture);
            }
        }
        internal static string DifferentEventHandlersForSingleEvent {
            get {
                return ResourceManager.GetString("DifferentEventHandlersForSingleEvent", resourceCulture);
            }
        }
        internal static string DomainIdNotRelationship {
            get {
                return ResourceManager.GetString("DomainIdNotRelationship", resourceCulture);
            }
        }
        internal static string DomainModelNotLoaded {
            get {
                return ResourceManager.GetString("DomainModelNotLoaded", resourceCulture);
            }
        }
        internal static string DomainObjectNotFoundInDirectory {
            get {
                return ResourceManager.GetString("DomainObjectNotFoundInDirectory", resourceCulture);
            }
        }
        internal static string DomainPropertyMustBelongToDomainClass {
            get {
                return ResourceManager.GetString("DomainPropertyMustBelongToDomainClass", resourceCulture);
            }
        }
        internal static string DomainRelationshipIdNotDomainRelationshipInfo {
            get {
                return ResourceManager.GetString("DomainRelationshipIdNotDomainRelationshipInfo", resourceCulture);
            }
        }
        internal static string DomainRoleDoesNotMatchDomainRelationship {
            get {
                return ResourceManager.GetString("DomainRoleDoesNotMatchDomainRelationship", resourceCulture);
            }
        }
        internal static string DomainRoleMustBeDefinedOnRelationship {
            get {
                return ResourceManager.GetString("DomainRoleMustBeDefinedOnRelationship", resourceCulture);
            }
        }
        internal static string DomainRoleRolePlayerTypeMistach {
            get {
                return ResourceManager.GetString("DomainRoleRolePlayerTypeMistach", resourceCulture);
            }
        }
        internal static string DropItems {
            get {
                return ResourceManager.GetString("DropItems", resourceCulture);
            }
        }
        internal static string DuplicateBaseDomainModelId {
            get {
                return ResourceManager.GetString("DuplicateBaseDomainModelId", resourceCulture);
            }
        }
        internal static string DuplicateDomainModel {
            get {
                return ResourceManager.GetString("DuplicateDomainModel", resourceCulture);
            }
        }
        internal static string DuplicateDomainObjectFullName {
            get {
                return ResourceManager.GetString("DuplicateDomainObjectFullName", resourceCulture);
            }
        }
        internal static string DuplicateDomainObjectId {
            get {
                return ResourceManager.GetString("DuplicateDomainObjectId", resourceCulture);
            }
        }
        internal static string DuplicateElementId {
            get {
                return ResourceManager.GetString("DuplicateElementId", resourceCulture);
            }
        }
        internal static string DuplicateEmbeddingRole {
            get {
                return ResourceManager.GetString("DuplicateEmbeddingRole", resourceCulture);
            }
        }
        internal static string DuplicateLink {
            get {
                return ResourceManager.GetString("DuplicateLink", resourceCulture);
            }
        }
        internal static string DuplicateNameProperty {
            get {
                return ResourceManager.GetString("DuplicateNameProperty", resourceCulture);
            }
        }
        internal static string DuplicateRule {
            get {
                return ResourceManager.GetString("DuplicateRule", resourceCulture);
            }
        }
        internal static string ElementCount {
            get {
                return ResourceManager.GetString("ElementCount", resourceCulture);
            }
        }
        internal static string ElementGroupAlreadyHasAParent {
            get {
                return ResourceManager.GetString("ElementGroupAlreadyHasAParent", resourceCulture);
            }
        }
        internal static string ElementLinkCount {
            get {
                return ResourceManager.GetString("ElementLinkCount", resourceCulture);
            }
        }
        internal static string ElementLinkNotFound {
            get {
                return ResourceManager.GetString("ElementLinkNotFound", resourceCulture);
            }
        }
        internal static string ElementNameNotSupported {
            get {
                return ResourceManager.GetString("ElementNameNotSupported", resourceCulture);
            }
        }
        internal static string ElementNotFound {
            get {
                return ResourceManager.GetString("ElementNotFound", resourceCulture);
            }
        }
        internal static string ErrorGettingContextHelpFromResource {
            get {
                return ResourceManager.GetString("ErrorGettingContextHelpFromResource", resourceCulture);
            }
        }
        internal static string EventHandlerAlreadyRegistered {
            get {
                return ResourceManager.GetString("EventHandlerAlreadyRegistered", resourceCulture);
            }
        }
        internal static string ExistingRolePlayer {
            get {
                return ResourceManager.GetString("ExistingRolePlayer", resourceCulture);
            }
        }
        internal static string ExistingRolePlayerWithNames {
            get {
                return ResourceManager.GetString("ExistingRolePlayerWithNames", resourceCulture);
            }
        }
        internal static string FailedParseTextFormatHueSaturationLuminosityText {
            get {
                return ResourceManager.GetString("FailedParseTextFormatHueSaturationLuminosityText", resourceCulture);
            }
        }
        internal static string GetElementLinksMultipleRolesError {
            get {
                return ResourceManager.GetString("GetElementLinksMultipleRolesError", resourceCulture);
            }
        }
        internal static string GetElementLinksNoRolesError {
            get {
                return ResourceManager.GetString("GetElementLinksNoRolesError", resourceCulture);
            }
        }
        internal static string GetElementNamesNotSupportedEx {
            get {
                return ResourceManager.GetString("GetElementNamesNotSupportedEx", resourceCulture);
            }
        }
        internal static string GetLinkedElementManyError {
            get {
                return ResourceManager.GetString("GetLinkedElementManyError", resourceCulture);
            }
        }
        internal static string GetLinkNamesNotSupportedEx {
            get {
                return ResourceManager.GetString("GetLinkNamesNotSupportedEx", resourceCulture);
            }
        }
        internal static string IncompatibleDomainRoles {
            get {
                return ResourceManager.GetString("IncompatibleDomainRoles", resourceCulture);
            }
        }
        internal static string InvalidBaseDomainRole {
            get {
                return ResourceManager.GetString("InvalidBaseDomainRole", resourceCulture);
            }
        }
        internal static string InvalidCollectionItemType {
            get {
                return ResourceManager.GetString("InvalidCollectionItemType", resourceCulture);
            }
        }
        internal static string InvalidCommandInHiddenTransaction {
            get {
                return ResourceManager.GetString("InvalidCommandInHiddenTransaction", resourceCulture);
            }
        }
        internal static string InvalidDerivedRoleMultiplicityMany {
            get {
                return ResourceManager.GetString("InvalidDerivedRoleMultiplicityMany", resourceCulture);
            }
        }
        internal static string InvalidDerivedRoleMultiplicityOne {
            get {
                return ResourceManager.GetString("InvalidDerivedRoleMultiplicityOne", resourceCulture);
            }
        }
        internal static string InvalidDistinguishedElement {
            get {
                return ResourceManager.GetString("InvalidDistinguishedElement", resourceCulture);
            }
        }
        internal static string InvalidDomainClassBase {
            get {
                return ResourceManager.GetString("InvalidDomainClassBase", resourceCulture);
            }
        }
        internal static string InvalidDomainModelBase {
            get {
                return ResourceManager.GetString("InvalidDomainModelBase", resourceCulture);
            }
        }
        internal static string InvalidDomainObjectType {
            get {
                return ResourceManager.GetString("InvalidDomainObjectType", resourceCulture);
            }
        }
        internal static string InvalidElementDomainClass {
            get {
                return ResourceManager.GetString("InvalidElementDomainClass", resourceCulture);
            }
        }
        internal static string InvalidElementLinkSubclass {
            get {
                return ResourceManager.GetString("InvalidElementLinkSubclass", resourceCulture);
            }
        }
        internal static string InvalidElementNamePropertyType {
            get {
                return ResourceManager.GetString("InvalidElementNamePropertyType", resourceCulture);
            }
        }
        internal static string InvalidEmbeddingRoleMultiplicity {
            get {
                return ResourceManager.GetString("InvalidEmbeddingRoleMultiplicity", resourceCulture);
            }
        }
        internal static string InvalidEmbeddingTargetRolePlayerType {
            get {
                return ResourceManager.GetString("InvalidEmbeddingTargetRolePlayerType", resourceCulture);
            }
        }
        internal static string InvalidEnumeratorCurrentState {
            get {
                return ResourceManager.GetString("InvalidEnumeratorCurrentState", resourceCulture);
            }
        }
        internal static string InvalidMultipleEmbeddedRoles {
            get {
                return ResourceManager.GetString("InvalidMultipleEmbeddedRoles", resourceCulture);
            }
        }
        internal static string InvalidNumberOfDomainRoles {
            get {
                return ResourceManager.GetString("InvalidNumberOfDomainRoles", resourceCulture);
            }
        }
        internal static string InvalidOperationInTransaction {
            get {
                return ResourceManager.GetString("InvalidOperationInTransaction", resourceCulture);
            }
        }
        internal static string InvalidOperationOutsideTransaction {
            get {
                return ResourceManager.GetString("InvalidOperationOutsideTransaction", resourceCulture);
            }
        }
        internal static string InvalidPropertyValueHandlerType {
            get {
                return ResourceManager.GetString("InvalidPropertyValueHandlerType", resourceCulture);
            }
        }
        internal static string InvalidRedoTransaction {
            get {
                return ResourceManager.GetString("InvalidRedoTransaction", resourceCulture);
            }
        }
        internal static string InvalidRoleAssigments {
            get {
                return ResourceManager.GetString("InvalidRoleAssigments", resourceCulture);
            }
        }
        internal static string InvalidRolePlayer {
            get {
                return ResourceManager.GetString("InvalidRolePlayer", resourceCulture);
            }
        }
        internal static string InvalidRuleType {
            get {
                return ResourceManager.GetString("InvalidRuleType", resourceCulture);
            }
        }
        internal static string InvalidSourceRolePlayerType {
            get {
                return ResourceManager.GetString("InvalidSourceRolePlayerType", resourceCulture);
            }
        }
        internal static string InvalidSuccessorLink {
            get {
                return ResourceManager.GetString("InvalidSuccessorLink", resourceCulture);
            }
        }
        internal static string InvalidTargetForRolePlayerRule {
            get {
                return ResourceManager.GetString("InvalidTargetForRolePlayerRule", resourceCulture);
            }
        }
        internal static string InvalidTargetRolePlayerType {
            get {
                return ResourceManager.GetString("InvalidTargetRolePlayerType", resourceCulture);
            }
        }
        internal static string InvalidToolboxResourceId {
            get {
                return ResourceManager.GetString("InvalidToolboxResourceId", resourceCulture);
            }
        }
        internal static string InvalidTransactionContext {
            get {
                return ResourceManager.GetString("InvalidTransactionContext", resourceCulture);
            }
        }
        internal static string InvalidUndoTransaction {
            get {
                return ResourceManager.GetString("InvalidUndoTransaction", resourceCulture);
            }
        }
        internal static string LocalMergeTransaction {
            get {
                return ResourceManager.GetString("LocalMergeTransaction", resourceCulture);
            }
        }
        internal static string MissingDomainObjectIdAttribute {
            get {
                return ResourceManager.GetString("MissingDomainObjectIdAttribute", resourceCulture);
            }
        }
        internal static string MissingMoniker {
            get {
                return ResourceManager.GetString("MissingMoniker", resourceCulture);
            }
        }
        internal static string MissingPropertyInfoForDomainProperty {
            get {
                return ResourceManager.GetString("MissingPropertyInfoForDomainProperty", resourceCulture);
            }
        }
        internal static string MissingPropertyInfoForDomainRole {
            get {
                return ResourceManager.GetString("MissingPropertyInfoForDomainRole", resourceCulture);
            }
        }
        internal static string MissingRuleOnAttribute {
            get {
                return ResourceManager.GetString("MissingRuleOnAttribute", resourceCulture);
            }
        }
        internal static string MissingSetValueForCustomStoredProperty {
            get {
                return ResourceManager.GetString("MissingSetValueForCustomStoredProperty", resourceCulture);
            }
        }
        internal static string MultipleLinksNotAllowed {
            get {
                return ResourceManager.GetString("MultipleLinksNotAllowed", resourceCulture);
            }
        }
        internal static string NewTransactionInUndoRedo {
            get {
                return ResourceManager.GetString("NewTransactionInUndoRedo", resourceCulture);
            }
        }
        internal static string NotifyValueChangeNotAllowed {
            get {
                return ResourceManager.GetString("NotifyValueChangeNotAllowed", resourceCulture);
            }
        }
        internal static string PerfCountersCategoryHelp {
            get {
                return ResourceManager.GetString("PerfCountersCategoryHelp", resourceCulture);
            }
        }
        internal static string PerfCountersCategoryName {
            get {
                return ResourceManager.GetString("PerfCountersCategoryName", resourceCulture);
            }
        }
        internal static string PropertiesInUseCount {
            get {
                return ResourceManager.GetString("PropertiesInUseCount", resourceCulture);
            }
        }
        internal static string PropertyNotFound {
            get {
                return ResourceManager.GetString("PropertyNotFound", resourceCulture);
            }
        }
        internal static string RedoStackIsEmpty {
            get {
                return ResourceManager.GetString("RedoStackIsEmpty", resourceCulture);
            }
        }
        internal static string ResetField {
            get {
                return ResourceManager.GetString("ResetField", resourceCulture);
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Microsoft.VisualStudio.Modeling.Resources", typeof(global::Microsoft.VisualStudio.Modeling.RoleAssignment).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        internal static string RoleLinkIndexOutOfRange {
            get {
                return ResourceManager.GetString("RoleLinkIndexOutOfRange", resourceCulture);
            }
        }
        internal static string RolePlayerMissingName {
            get {
                return ResourceManager.GetString("RolePlayerMissingName", resourceCulture);
            }
        }
        internal static string RolePlayerMultiplicity {
            get {
                return ResourceManager.GetString("RolePlayerMultiplicity", resourceCulture);
            }
        }
        internal static string RolePlayerPropertyDescriptorConstraintTypeMismatch {
            get {
                return ResourceManager.GetString("RolePlayerPropertyDescriptorConstraintTypeMismatch", resourceCulture);
            }
        }
        internal static string RolePlayerPropertyDescriptorRelMismatch {
            get {
                return ResourceManager.GetString("RolePlayerPropertyDescriptorRelMismatch", resourceCulture);
            }
        }
        internal static string RolePlayerPropertyDescriptorRelNull {
            get {
                return ResourceManager.GetString("RolePlayerPropertyDescriptorRelNull", resourceCulture);
            }
        }
        internal static string RolePlayerTypeConverterNullValue {
            get {
                return ResourceManager.GetString("RolePlayerTypeConverterNullValue", resourceCulture);
            }
        }
        internal static string RolePlayerTypeNotValid {
            get {
                return ResourceManager.GetString("RolePlayerTypeNotValid", resourceCulture);
            }
        }
        internal static string RollbackNestedBeforeParent {
            get {
                return ResourceManager.GetString("RollbackNestedBeforeParent", resourceCulture);
            }
        }
        internal static string RootElementIdListNotSet {
            get {
                return ResourceManager.GetString("RootElementIdListNotSet", resourceCulture);
            }
        }
        internal static string SetField {
            get {
                return ResourceManager.GetString("SetField", resourceCulture);
            }
        }
        internal static string SetLinkedElementManyError {
            get {
                return ResourceManager.GetString("SetLinkedElementManyError", resourceCulture);
            }
        }
        internal static string SetUniqueNameCoreNotImplementedEx {
            get {
                return ResourceManager.GetString("SetUniqueNameCoreNotImplementedEx", resourceCulture);
            }
        }
        internal static string StoreViewerExceptionError {
            get {
                return ResourceManager.GetString("StoreViewerExceptionError", resourceCulture);
            }
        }
        internal static string StoreViewerLinksNodeText {
            get {
                return ResourceManager.GetString("StoreViewerLinksNodeText", resourceCulture);
            }
        }
        internal static string StoreViewerPopulating {
            get {
                return ResourceManager.GetString("StoreViewerPopulating", resourceCulture);
            }
        }
        internal static string StoreViewerRulesNodeText {
            get {
                return ResourceManager.GetString("StoreViewerRulesNodeText", resourceCulture);
            }
        }
        internal static string TransactionIsNotActive {
            get {
                return ResourceManager.GetString("TransactionIsNotActive", resourceCulture);
            }
        }
        internal static string UndoCanceledException {
            get {
                return ResourceManager.GetString("UndoCanceledException", resourceCulture);
            }
        }
        internal static string UndoStackIsEmpty {
            get {
                return ResourceManager.GetString("UndoStackIsEmpty", resourceCulture);
            }
        }
        internal static string ValueIsNotOfEnumType {
            get {
                return ResourceManager.GetString("ValueIsNotOfEnumType", resourceCulture);
            }
        }
    }
}

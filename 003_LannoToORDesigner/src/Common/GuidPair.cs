using System;

namespace LannoTo.ORDesigner.Common {
   /// <summary>
   /// Two Guids compared by value, used as a dictionary key (element or class id with a property id).
   /// </summary>
   internal sealed class GuidPair {
      internal GuidPair(Guid first, Guid second) {
         First = first;
         Second = second;
      }

      internal Guid First { get; private set; }

      internal Guid Second { get; private set; }

      public override bool Equals(object obj) {
         GuidPair other = obj as GuidPair;
         return other != null && other.First == First && other.Second == Second;
      }

      public override int GetHashCode() {
         return First.GetHashCode() ^ (Second.GetHashCode() * 31);
      }
   }
}

/*
 * Field-only attribute that holds an optional display name or an integer priority; each
 * constructor sets at most one of them, and the other keeps its default.
 */
using System;

namespace React {
    
	[AttributeUsage(AttributeTargets.Field)]
	public class ReactVarAttribute : System.Attribute {
		public string displayName;
		public int priority;

		public ReactVarAttribute() {
		}
		public ReactVarAttribute(string displayName) {
			this.displayName = displayName;
		}
		public ReactVarAttribute(int priority) {
			this.priority = priority;
		}
	}
}

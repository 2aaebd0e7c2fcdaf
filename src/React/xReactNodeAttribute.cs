using System;

namespace React {

/// <summary>
/// Each node should be using this attribute to specify Display Name, description and parameters.
/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class xReactNodeAttribute : System.Attribute {

		/// <summary>
		/// A null DisplayName means no name was given. AllowMultiple = false permits one per class.
		/// </summary>
		public xReactNodeAttribute()
		{
			this.DisplayName = null;
		}

		public xReactNodeAttribute(string displayName)
		{
			this.DisplayName = displayName;
		}

		public string DisplayName { get; set; }
	}
}

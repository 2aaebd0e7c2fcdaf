/*
 * Attaches a new LoginProcessController to the given object, skipping null or destroyed ones.
 */
using UnityEngine;

namespace selneRo.Project.UIScript {
	public class LoginProcessor {
		
		static public void Bind( GameObject obj )
		{	
			if( obj )
			{	
				LoginProcessController bvc = obj.AddComponent<LoginProcessController>();
			}
		}
	}
}

/*
 * Static helpers that overwrite a GameObject's local transform, either resetting it to identity or
 * copying values from another Transform.
 */
using UnityEngine;
// Collection of helper statics for use in any script.
public class OVRUtils {

	public static void	SetLocalTransformIdentity( ref GameObject gameObject )
	{
		gameObject.transform.localPosition	=	Vector3.zero;
		gameObject.transform.localRotation	=	Quaternion.identity;
		gameObject.transform.localScale		=	Vector3.one;		
	}
	public static void	SetLocalTransform( ref GameObject gameObject, ref Transform xfrm )
	{
		// Position and rotation come from xfrm's world values, but scale comes from its local
		// scale.
		gameObject.transform.localPosition 	= xfrm.position;
		gameObject.transform.localRotation	= xfrm.rotation;
		gameObject.transform.localScale		= xfrm.localScale;
	}
}

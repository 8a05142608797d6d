/*
 * Base component whose End does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class TitleScreenEvent : MonoBehaviour
{
	public TitleScreenEvent()
	{
	
	}

  // Virtual means polymorphic
	public virtual void End()
	{
	
	}
}

using System;
using UnityEngine;

public class EventManager {

	// Every button calls this; the empty handler lets it be called with no listener.
	public static Action ClickSoundEvent = delegate {};
	// The level raises this with the vehicle it places.
	public static Action<GameObject> MiniMapTargetEvent;
}

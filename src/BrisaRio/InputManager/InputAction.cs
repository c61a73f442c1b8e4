/*
 * Base for named, serialized input actions; each subclass decides when its action counts as
 * active.
 */
using System;
using UnityEngine;


namespace BrisaRio.InputManager
{
	[Serializable]
	public abstract class InputAction
	{
		[SerializeField]
		protected string name;

		public abstract bool IsActive();


		public string Name
		{
			get { return name; }
		}
	}
}

/*
 * Implements IDisposable with an empty Dispose, so disposing an instance releases nothing.
 */
using UnityEngine;
using System;

public class StressBarManager : IDisposable{

	public void Dispose(){
	}
}

/*
 * Delegate type for any parameterless method that returns an IEnumerator.
 */
#pragma warning disable 108
using System.Collections;

public delegate IEnumerator taskIEnumerator();

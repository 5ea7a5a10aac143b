/*
 * Delegate type for any parameterless method that returns nothing.
 */
#pragma warning disable 108

public delegate void taskMethod();

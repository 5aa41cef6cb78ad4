// Stand-in for Easy Save 2's ES2InvalidDataException (unreadable save data).
using System;

public class ES2InvalidDataException : Exception { }

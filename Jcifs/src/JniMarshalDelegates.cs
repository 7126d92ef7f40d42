/*
 * Declares the delegate types through which JNI native callbacks reach managed methods, one per
 * native argument and return layout. Each takes the JNI environment pointer and the receiving Java
 * object or class as its first two IntPtr arguments, then the Java arguments in order, with object
 * references passed as raw handles.
 */
using System;
using System.Runtime.InteropServices;

// JNI marshalling delegates of the generated bindings: one per native signature, named after
// its parameter and return kinds (P pointer, L object reference, I int, J long, Z boolean, B byte,
// V void).
delegate void _JniMarshal_PPB_V (IntPtr p0, IntPtr p1, sbyte p2);
/// <summary>
/// JNI's jboolean is one unsigned byte, so bool arguments are marshalled as U1 rather than the
/// four-byte default.
/// </summary>
delegate void _JniMarshal_PPIZ_V (IntPtr p0, IntPtr p1, int p2, [MarshalAs (UnmanagedType.U1)] bool p3);
delegate void _JniMarshal_PPI_V (IntPtr p0, IntPtr p1, int p2);
/// <summary>
/// Boolean results use the same one-byte layout, so the native caller reads the value the way
/// jboolean expects.
/// </summary>
[return: MarshalAs (UnmanagedType.U1)]
delegate bool _JniMarshal_PPI_Z (IntPtr p0, IntPtr p1, int p2);
delegate void _JniMarshal_PPJ_V (IntPtr p0, IntPtr p1, long p2);
/// <summary>
/// Example of the naming: PPLIILI_V takes the environment and the object, then a reference, two
/// ints, a reference and an int, and returns nothing.
/// </summary>
delegate void _JniMarshal_PPLIILI_V (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4, IntPtr p5, int p6);
delegate void _JniMarshal_PPLIIZ_V (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4, [MarshalAs (UnmanagedType.U1)] bool p5);
delegate int _JniMarshal_PPLII_I (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4);
delegate IntPtr _JniMarshal_PPLII_L (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4);
delegate void _JniMarshal_PPLII_V (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4);
delegate IntPtr _JniMarshal_PPLLI_L (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, int p4);
delegate int _JniMarshal_PPLL_I (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
delegate IntPtr _JniMarshal_PPLL_L (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
delegate void _JniMarshal_PPLL_V (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
[return: MarshalAs (UnmanagedType.U1)]
delegate bool _JniMarshal_PPLL_Z (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
delegate void _JniMarshal_PPLZ_V (IntPtr p0, IntPtr p1, IntPtr p2, [MarshalAs (UnmanagedType.U1)] bool p3);
delegate IntPtr _JniMarshal_PPL_L (IntPtr p0, IntPtr p1, IntPtr p2);
delegate void _JniMarshal_PPL_V (IntPtr p0, IntPtr p1, IntPtr p2);
[return: MarshalAs (UnmanagedType.U1)]
delegate bool _JniMarshal_PPL_Z (IntPtr p0, IntPtr p1, IntPtr p2);
delegate IntPtr _JniMarshal_PPZ_L (IntPtr p0, IntPtr p1, [MarshalAs (UnmanagedType.U1)] bool p2);
delegate void _JniMarshal_PPZ_V (IntPtr p0, IntPtr p1, [MarshalAs (UnmanagedType.U1)] bool p2);
delegate int _JniMarshal_PP_I (IntPtr p0, IntPtr p1);
delegate long _JniMarshal_PP_J (IntPtr p0, IntPtr p1);
delegate IntPtr _JniMarshal_PP_L (IntPtr p0, IntPtr p1);
delegate void _JniMarshal_PP_V (IntPtr p0, IntPtr p1);
[return: MarshalAs (UnmanagedType.U1)]
delegate bool _JniMarshal_PP_Z (IntPtr p0, IntPtr p1);

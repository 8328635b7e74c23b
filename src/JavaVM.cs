/*
 * Declares static extern bindings to functions in a native library named jni; each returns an int
 * and the class keeps no state.
 */
using System.Runtime.InteropServices;

public class JavaVM
{
	//Menial Stuff
	[DllImport("jni")]
	public static extern int DestroyJavaVM();

	[DllImport("jni")]
	public static extern int AttachCurrentThread();

	[DllImport("jni")]
	public static extern int DetachCurrentThread();

	[DllImport("jni")]
	public static extern int GetEnv(int version);

	[DllImport("jni")]
	public static extern int AttachCurrentThreadAsDaemon();
}

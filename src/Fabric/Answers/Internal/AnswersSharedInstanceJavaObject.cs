/*
 * Wraps the Java Answers singleton, fetched once via getInstance in the constructor, and logs an
 * event by calling a Java method named by the caller, passing the event wrapper's underlying Java
 * object.
 */
using UnityEngine;

namespace Fabric.Answers.Internal
{
	internal class AnswersSharedInstanceJavaObject
	{
		private AndroidJavaObject javaObject;

		public AnswersSharedInstanceJavaObject ()
		{
			AndroidJavaClass answersClass = new AndroidJavaClass ("com.crashlytics.android.answers.Answers");
			javaObject = answersClass.CallStatic<AndroidJavaObject> ("getInstance");
		}

		public void Log (string methodName, AnswersEventInstanceJavaObject eventInstance)
		{
			javaObject.Call (methodName, new object[] { eventInstance.javaObject });
		}
	}
}

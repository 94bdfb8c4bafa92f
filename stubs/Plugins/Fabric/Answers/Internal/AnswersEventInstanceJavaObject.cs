// Stands in for Fabric.Answers.Internal.AnswersEventInstanceJavaObject: an Answers event's Java object, handed to the shared Answers instance.
using UnityEngine;

namespace Fabric.Answers.Internal
{
	internal class AnswersEventInstanceJavaObject
	{
		public AndroidJavaObject javaObject;
	}
}

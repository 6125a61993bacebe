// Stand-in for the Unity engine: coroutines and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public class AsyncOperation : YieldInstruction {
	}

	// A running routine. Nested IEnumerators run on its own stack; Host.Frame resumes it when its wait is over.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly List<Coroutine> waiters = new List<Coroutine>();
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		// Runs up to the next yield; a finished routine resumes the routines that wait for it at once.
		internal void Step() {
			frame = Time.frameCount;
			while (!done) {
				if (stack.Count == 0) {
					Kill();
					foreach (Coroutine w in waiters.ToArray())
						if (!w.done && w.wait == this) w.Step();
					return;
				}
				IEnumerator top = stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				}
				catch {
					Kill();
					throw;
				}
				if (done) return;
				if (!moved) {
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					stack.Push((IEnumerator)y);
					continue;
				}
				wait = y;
				if (y is WaitForSeconds) resumeAt = Time.now + ((WaitForSeconds)y).seconds;
				Coroutine c = y as Coroutine;
				if (c != null && !c.done) c.waiters.Add(this);
				return;
			}
		}

		// Ready in the coroutine pass of a later frame than the one of its last step.
		internal bool ready {
			get {
				if (done || frame >= Time.frameCount || wait is WaitForEndOfFrame) return false;
				if (wait is WaitForSeconds) return Time.now >= resumeAt;
				if (wait is Coroutine) return ((Coroutine)wait).done;
				if (wait is WWW) return ((WWW)wait).isDone;
				return true;
			}
		}

		internal void Kill() {
			done = true;
			owner.routines.Remove(this);
		}
	}
}

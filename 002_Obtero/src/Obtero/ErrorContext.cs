/*
 * Runs an operation-producing function as a coroutine and lets an error handler decide whether to
 * retry it. WrapRun wraps WrapRunImpl in ScriptRunner.Run. Each pass invokes the function with the
 * current state and, on a faulted result, passes a new ErrorContext to the handler. The handler
 * may call Retry, optionally with a new state, to run another pass.
 */
using Beltelio;
using System;
using System.Collections;

namespace Obtero
{
	internal class ErrorContext<TResult>
	{
		private object _invokeState;

		private Exception _exception;

		private Operation _operation;

		private bool _retry;

		public ErrorContext (Func<object, Operation<TResult>> invoke, object state, Exception exception, Action<ErrorContext<TResult>> errorHandler, Operation operation)
		{
			_invokeState = state;
			_exception = exception;
			_operation = operation;
		}

		public static Operation<TResult> WrapRun (Func<object,Operation<TResult>> contextInvoke, object invokeState, Action<ErrorContext<TResult>> handler)
		{
			return ScriptRunner.Run<TResult>( WrapRunImpl( contextInvoke, invokeState, handler ) );
		}

		private static IEnumerator WrapRunImpl (Func<object,Operation<TResult>> contextInvoke, object invokeState, Action<ErrorContext<TResult>> handler)
		{
			bool done = false;
			TResult result = default(TResult);

			while( !done )
			{
				Operation<TResult> run = contextInvoke( invokeState ).OnCompleted( delegate( Operation<TResult> op )
				{
					done = true;
					
					if( OperationStatus.Faulted == op.Status )
					{
						ErrorContext<TResult> context = new ErrorContext<TResult>( contextInvoke, invokeState, op.Exception, handler, op );
						handler( context );
						// Without Retry the loop ends and the final yield is default(TResult). A
						// retry with a new state makes the next pass call the function with that
						// state.
						if( context._retry )
						{
							invokeState = context._invokeState;
							done = false;
						}
					}
					else if( op.Success )
					{
						result = op.Result;
					}
				});
				
				while( !run.IsCompleted )
				{
					// Reports the inner operation's progress while it runs.
					yield return new Progress( run.Progress );
				}
			}
			
			yield return result;
		}

		public object InvokeState
		{
			get
			{
				return _invokeState;
			}
		}

		public Exception Exception
		{
			get
			{
				return _exception;
			}
		}

		public Operation Operation
		{
			get
			{
				return _operation;
			}
		}

		public void Retry ()
		{
			_retry = true;
		}

		public void Retry (object newState)
		{
			_invokeState = newState;
			_retry = true;
		}
	}
}

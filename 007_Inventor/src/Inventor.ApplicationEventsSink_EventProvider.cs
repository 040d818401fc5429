/*
 * Bridges a COM connection point to .NET-style add and remove methods, one pair per event. An add
 * call locks the instance, runs Init on first use to find the connection point through a weakly
 * held container, then advises a new sink helper and records it with its cookie and the one
 * delegate it serves. A remove call scans the recorded helpers for the first one whose matching
 * delegate field equals the handler and unadvises it. When that helper was the only one recorded,
 * the call also releases the connection point and clears both fields, so the next add starts over
 * through Init. The connection point and the helper list are shared by all event kinds, and the
 * add and remove methods touch them only while holding the monitor on this instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Reflection;
namespace Inventor
{

	internal sealed partial class ApplicationEventsSink_EventProvider : Inventor.ApplicationEventsSink_Event, System.IDisposable
	{
		// Fields
		System.WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// Sink helpers currently advised on the connection point, in add order, one entry per
		/// successful add call across all event kinds. It is null until Init runs and is set back
		/// to null when the last helper is removed, which is why every remove method checks it
		/// before scanning.
		/// </summary>
		ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Connection point for the event interface, found by Init and reused by later adds. Add
		/// methods treat null here as the signal to run Init, and removing the last helper releases
		/// the COM object and resets this field to null.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		// Methods
		private void Init()
		{
			// Init expects the caller to hold the monitor on this instance; every caller in this
			// class enters it first. The container is read from the weak reference at this point,
			// so the server object must still be reachable whenever a first subscription, or the
			// first one after a full teardown, is made.
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
			System.Guid tmpIID;
			// Identifier of the event interface to look up, passed by ref to FindConnectionPoint.
			// The sixteen bytes must stay exactly as they are, or a different interface is
			// requested.
			tmpIID = new System.Guid(new byte[] { 
				0xED, 0x47, 0x4C, 0xCD, 
				0x3, 0xC4, 0x42, 0x4F, 
				0xB3, 0xBF, 0xA, 0x90, 
				0xF3, 0xE8, 0x9D, 0x81 });
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(
				ref tmpIID, 
				out tmpConnectionPoint);
			// The connection point is stored before the list is created. If FindConnectionPoint
			// throws, neither field changes, and the next add call simply tries Init again.
			this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint);
			// A fresh list is created on each Init, so helpers tied to an earlier, released
			// connection point are never mixed with the new one.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		
		/// <summary>
		/// Subscribes a handler by giving it its own COM advisory connection: a new sink helper is
		/// advised, and the cookie that Advise returns is kept on the helper so that removal can
		/// Unadvise exactly this connection. Adding the same handler twice creates two helpers and
		/// two connections.
		/// </summary>
		public void add_OnNewDocument(Inventor.ApplicationEventsSink_OnNewDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			// lockTaken lets the finally block release the monitor only when Enter actually
			// acquired it, even if Enter is interrupted by an exception.
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				// The connection point is null before the first subscription and again after the
				// last helper of any kind has been removed; both cases route through Init.
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				// Advise runs before Add. If the server rejects the sink, the exception leaves the
				// list unchanged, and no helper is ever recorded without its cookie.
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				// Only this event's delegate field is set on the helper and the others stay null,
				// which is what lets each remove method pass over helpers that belong to other
				// events.
				tmpSinkHelper.m_OnNewDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Unsubscribes the first helper whose m_OnNewDocumentDelegate equals the handler. If none
		/// matches, or nothing was ever added, nothing changes. Delegate Equals compares target and
		/// method, so a separate delegate instance wrapping the same method on the same target
		/// still matches.
		/// </summary>
		public void remove_OnNewDocument(Inventor.ApplicationEventsSink_OnNewDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				// The list is null before the first add and after the last helper is removed; in
				// both states there is nothing to unsubscribe.
				if ((this.m_aEventSinkHelpers != null))
				{
					// aCount is the size before any removal, and it decides below whether the
					// helper being removed was the only one left.
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							// The list holds helpers for every event kind, and a helper advised
							// for another event has null in this field. The null check skips such
							// helpers before Equals is called.
							if (((null != tmpSinkHelper.m_OnNewDocumentDelegate) 
										&& tmpSinkHelper.m_OnNewDocumentDelegate.Equals(handler)))
							{
								// The index is not adjusted after RemoveAt because the loop breaks
								// right after a match, so one call removes at most one helper.
								this.m_aEventSinkHelpers.RemoveAt(i);
								// Unadvise uses the cookie stored at add time, detaching only this
								// helper's connection while the other helpers stay advised.
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								// Example: with one helper for OnQuit and one for OnNewDocument
								// recorded, aCount is 2, so after the second is removed the
								// connection point stays open for the OnQuit helper. With aCount
								// of 1 the list is now empty, and control falls through to the
								// teardown.
								if ((aCount > 1))
								{
									break;
								}
								// The runtime wrapper for the connection point is released once no
								// helpers remain. Clearing both fields then returns the object to
								// its state before Init, so the next add runs Init again.
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Follows the same steps as the other add methods but stores the handler in
		/// m_OnInitializeDocumentDelegate. The list may already hold helpers for other events, all
		/// advised on the one shared connection point.
		/// </summary>
		public void add_OnInitializeDocument(Inventor.ApplicationEventsSink_OnInitializeDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				// Each Advise call yields its own cookie, and that cookie is the only link back to
				// this connection when the handler is removed.
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnInitializeDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Removes at most one helper, the first in add order whose m_OnInitializeDocumentDelegate
		/// equals the handler.
		/// </summary>
		public void remove_OnInitializeDocument(Inventor.ApplicationEventsSink_OnInitializeDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnInitializeDocumentDelegate) 
										&& tmpSinkHelper.m_OnInitializeDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								// The size was taken before removal, so aCount > 1 means other
								// helpers remain and the shared connection point must stay open.
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Subscribes through a fresh helper and cookie. The monitor on this instance serializes
		/// this call with every other add and remove, so two threads cannot both run Init.
		/// </summary>
		public void add_OnOpenDocument(Inventor.ApplicationEventsSink_OnOpenDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnOpenDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// A handler that was never added, or was already removed, leaves both the list and the
		/// connection point untouched.
		/// </summary>
		public void remove_OnOpenDocument(Inventor.ApplicationEventsSink_OnOpenDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnOpenDocumentDelegate) 
										&& tmpSinkHelper.m_OnOpenDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								// Reached only when the removed helper was the sole entry, so
								// releasing the connection point here leaves no other subscriber
								// attached to it.
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Each successful call adds exactly one list entry, so the list length equals the number
		/// of successful adds, across all events, not yet matched by removes.
		/// </summary>
		public void add_OnSaveDocument(Inventor.ApplicationEventsSink_OnSaveDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnSaveDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// If the same handler was added twice, one call removes only the earlier helper; a second
		/// call is needed to remove the other.
		/// </summary>
		public void remove_OnSaveDocument(Inventor.ApplicationEventsSink_OnSaveDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							// Helpers stored for other events carry null in
							// m_OnSaveDocumentDelegate and are passed over without calling Equals.
							if (((null != tmpSinkHelper.m_OnSaveDocumentDelegate) 
										&& tmpSinkHelper.m_OnSaveDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Init runs here only when no connection point is held, which is the case before the first
		/// subscription and after the last helper of any event kind was removed.
		/// </summary>
		public void add_OnCloseDocument(Inventor.ApplicationEventsSink_OnCloseDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnCloseDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Example: with three helpers and the match at index 1, RemoveAt(1) leaves two, Unadvise
		/// detaches that helper's cookie, and because aCount was 3 the method stops without
		/// releasing the connection point.
		/// </summary>
		public void remove_OnCloseDocument(Inventor.ApplicationEventsSink_OnCloseDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnCloseDocumentDelegate) 
										&& tmpSinkHelper.m_OnCloseDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The handler is recorded only after Advise has succeeded, so each helper in the list
		/// carries the cookie its own Advise returned.
		/// </summary>
		public void add_OnTerminateDocument(Inventor.ApplicationEventsSink_OnTerminateDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnTerminateDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The lookup is linear over the helpers of all events, so its cost grows with the total
		/// number of subscriptions, not only those for this event.
		/// </summary>
		public void remove_OnTerminateDocument(Inventor.ApplicationEventsSink_OnTerminateDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnTerminateDocumentDelegate) 
										&& tmpSinkHelper.m_OnTerminateDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The lock is taken on the provider instance itself, so outside code that also locks on
		/// this object contends with these add and remove calls.
		/// </summary>
		public void add_OnActivateDocument(Inventor.ApplicationEventsSink_OnActivateDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnActivateDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Matching is by delegate equality, so a handler built from a lambda must be removed with
		/// a delegate equal to the one that was added, meaning the same target and method.
		/// </summary>
		public void remove_OnActivateDocument(Inventor.ApplicationEventsSink_OnActivateDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnActivateDocumentDelegate) 
										&& tmpSinkHelper.m_OnActivateDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The monitor is released in finally whether Init, Advise or Add throws, so a failed
		/// subscription does not block later callers.
		/// </summary>
		public void add_OnDeactivateDocument(Inventor.ApplicationEventsSink_OnDeactivateDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnDeactivateDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// After the last removal, teardown sets the list to null rather than emptying it, and the
		/// null check at the top of each remove method relies on that.
		/// </summary>
		public void remove_OnDeactivateDocument(Inventor.ApplicationEventsSink_OnDeactivateDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnDeactivateDocumentDelegate) 
										&& tmpSinkHelper.m_OnDeactivateDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Creates one helper with only m_OnNewViewDelegate set. Subscribing to another event later
		/// creates a separate helper rather than reusing this one.
		/// </summary>
		public void add_OnNewView(Inventor.ApplicationEventsSink_OnNewViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				// tmpCookie starts at 0, but Advise overwrites it through the out parameter before
				// it is copied onto the helper.
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnNewViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Looks for the first helper whose m_OnNewViewDelegate equals the handler; helpers for
		/// other events are skipped because that field is null on them.
		/// </summary>
		public void remove_OnNewView(Inventor.ApplicationEventsSink_OnNewViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					// The do-while runs its body before testing, so this guard keeps it from
					// reading index 0 of an empty list.
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnNewViewDelegate) 
										&& tmpSinkHelper.m_OnNewViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Subscribing after a full teardown goes through Init again, which builds a new list and
		/// looks the connection point up once more through the weak reference.
		/// </summary>
		public void add_OnDisplayModeChange(Inventor.ApplicationEventsSink_OnDisplayModeChangeEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnDisplayModeChangeDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Removing the last OnDisplayModeChange handler does not release the connection point
		/// while helpers for any other event are still recorded.
		/// </summary>
		public void remove_OnDisplayModeChange(Inventor.ApplicationEventsSink_OnDisplayModeChangeEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnDisplayModeChangeDelegate) 
										&& tmpSinkHelper.m_OnDisplayModeChangeDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Two different handlers for this event get two helpers and two cookies, and each can then
		/// be removed independently.
		/// </summary>
		public void add_OnCloseView(Inventor.ApplicationEventsSink_OnCloseViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnCloseViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The cookie from the matched helper is passed to Unadvise after the helper is taken out
		/// of the list.
		/// </summary>
		public void remove_OnCloseView(Inventor.ApplicationEventsSink_OnCloseViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnCloseViewDelegate) 
										&& tmpSinkHelper.m_OnCloseViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The helper's m_OnActivateViewDelegate is set after the cookie, but both are set before
		/// the helper becomes visible in the list.
		/// </summary>
		public void add_OnActivateView(Inventor.ApplicationEventsSink_OnActivateViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnActivateViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Scans in add order and stops at the first match, so with duplicate subscriptions the
		/// oldest one is removed first.
		/// </summary>
		public void remove_OnActivateView(Inventor.ApplicationEventsSink_OnActivateViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnActivateViewDelegate) 
										&& tmpSinkHelper.m_OnActivateViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Reaches Init only while holding the monitor, which keeps the lazy lookup from racing
		/// with a concurrent remove that is tearing the connection down.
		/// </summary>
		public void add_OnDeactivateView(Inventor.ApplicationEventsSink_OnDeactivateViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnDeactivateViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// When nothing is subscribed the list is null, and this call returns without touching the
		/// connection point.
		/// </summary>
		public void remove_OnDeactivateView(Inventor.ApplicationEventsSink_OnDeactivateViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnDeactivateViewDelegate) 
										&& tmpSinkHelper.m_OnDeactivateViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Adds one list entry tied to m_OnNewWebViewDelegate; the other delegate fields on the new
		/// helper remain null.
		/// </summary>
		public void add_OnNewWebView(Inventor.ApplicationEventsSink_OnNewWebViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnNewWebViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Example: with a single helper recorded for this handler, aCount is 1, so after RemoveAt
		/// and Unadvise the connection point is released and both fields are cleared.
		/// </summary>
		public void remove_OnNewWebView(Inventor.ApplicationEventsSink_OnNewWebViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnNewWebViewDelegate) 
										&& tmpSinkHelper.m_OnNewWebViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Calls Init only when m_ConnectionPoint is null, so the first subscription of any event
		/// kind pays for the lookup and later ones reuse it.
		/// </summary>
		public void add_OnCloseWebView(Inventor.ApplicationEventsSink_OnCloseWebViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnCloseWebViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Unsubscribes at most one helper per call, matched on m_OnCloseWebViewDelegate.
		/// </summary>
		public void remove_OnCloseWebView(Inventor.ApplicationEventsSink_OnCloseWebViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnCloseWebViewDelegate) 
										&& tmpSinkHelper.m_OnCloseWebViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Advise is called with a helper that is not yet in the list, so a failed Advise leaves
		/// nothing to clean up.
		/// </summary>
		public void add_OnActivateWebView(Inventor.ApplicationEventsSink_OnActivateWebViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnActivateWebViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Skips helpers whose m_OnActivateWebViewDelegate is null, which covers every helper
		/// advised through another add method.
		/// </summary>
		public void remove_OnActivateWebView(Inventor.ApplicationEventsSink_OnActivateWebViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnActivateWebViewDelegate) 
										&& tmpSinkHelper.m_OnActivateWebViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// A new helper and cookie are created for every call, including repeated calls with the
		/// same handler.
		/// </summary>
		public void add_OnDeactivateWebView(Inventor.ApplicationEventsSink_OnDeactivateWebViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnDeactivateWebViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The teardown branch runs only when the matched helper was the sole entry, judged by the
		/// count taken before RemoveAt.
		/// </summary>
		public void remove_OnDeactivateWebView(Inventor.ApplicationEventsSink_OnDeactivateWebViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnDeactivateWebViewDelegate) 
										&& tmpSinkHelper.m_OnDeactivateWebViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Stores the handler in m_OnWebViewActDelegate on a freshly advised helper and records it
		/// under the monitor.
		/// </summary>
		public void add_OnWebViewAct(Inventor.ApplicationEventsSink_OnWebViewActEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnWebViewActDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// If the list holds helpers but none matches this handler, the loop ends after aCount
		/// iterations and nothing is changed.
		/// </summary>
		public void remove_OnWebViewAct(Inventor.ApplicationEventsSink_OnWebViewActEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnWebViewActDelegate) 
										&& tmpSinkHelper.m_OnWebViewActDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Follows the same lazy Init, then Advise, then record sequence; the helper receives
		/// m_OnQuitDelegate only.
		/// </summary>
		public void add_OnQuit(Inventor.ApplicationEventsSink_OnQuitEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnQuitDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Matching uses Equals on m_OnQuitDelegate after a null check, so a helper for another
		/// event never causes a false match.
		/// </summary>
		public void remove_OnQuit(Inventor.ApplicationEventsSink_OnQuitEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnQuitDelegate) 
										&& tmpSinkHelper.m_OnQuitDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Each successful call leaves the list one longer and the connection point advised once
		/// more.
		/// </summary>
		public void add_OnNewEditObject(Inventor.ApplicationEventsSink_OnNewEditObjectEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnNewEditObjectDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Removes the first helper whose m_OnNewEditObjectDelegate equals the handler and
		/// unadvises it by its stored cookie.
		/// </summary>
		public void remove_OnNewEditObject(Inventor.ApplicationEventsSink_OnNewEditObjectEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnNewEditObjectDelegate) 
										&& tmpSinkHelper.m_OnNewEditObjectDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Requires the server object to still be reachable if this is the first subscription,
		/// because Init reads it from the weak reference.
		/// </summary>
		public void add_OnTranslateDocument(Inventor.ApplicationEventsSink_OnTranslateDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnTranslateDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Once the sole helper is removed, the list is set to null; a remove call after that
		/// returns immediately.
		/// </summary>
		public void remove_OnTranslateDocument(Inventor.ApplicationEventsSink_OnTranslateDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnTranslateDocumentDelegate) 
										&& tmpSinkHelper.m_OnTranslateDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Shares the single connection point with every other event; only the delegate field set
		/// on the new helper differs.
		/// </summary>
		public void add_OnActiveProjectChanged(Inventor.ApplicationEventsSink_OnActiveProjectChangedEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnActiveProjectChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Because the loop breaks right after removal, the stale aCount bound is never used to
		/// read past the shortened list.
		/// </summary>
		public void remove_OnActiveProjectChanged(Inventor.ApplicationEventsSink_OnActiveProjectChangedEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnActiveProjectChangedDelegate) 
										&& tmpSinkHelper.m_OnActiveProjectChangedDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The cookie is copied onto the helper before the helper is added, so remove can always
		/// find the value it needs for Unadvise.
		/// </summary>
		public void add_OnDocumentChange(Inventor.ApplicationEventsSink_OnDocumentChangeEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnDocumentChangeDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Unsubscribes the first match on m_OnDocumentChangeDelegate; later duplicates stay
		/// advised until removed by further calls.
		/// </summary>
		public void remove_OnDocumentChange(Inventor.ApplicationEventsSink_OnDocumentChangeEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnDocumentChangeDelegate) 
										&& tmpSinkHelper.m_OnDocumentChangeDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Creates and advises one helper for m_OnReadyDelegate, running Init first if no
		/// connection point is held.
		/// </summary>
		public void add_OnReady(Inventor.ApplicationEventsSink_OnReadyEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnReadyDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Example: helpers recorded for OnReady and OnQuit, removing the OnReady handler at index
		/// 0; aCount is 2, so the OnQuit helper keeps the connection point open.
		/// </summary>
		public void remove_OnReady(Inventor.ApplicationEventsSink_OnReadyEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnReadyDelegate) 
										&& tmpSinkHelper.m_OnReadyDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The lockTaken flag is passed by ref so Monitor.Enter can report acquisition even if an
		/// exception interrupts it.
		/// </summary>
		public void add_OnMigrateDocument(Inventor.ApplicationEventsSink_OnMigrateDocumentEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnMigrateDocumentDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Leaves the list untouched when it is null, which is the state before any add and after
		/// the final remove.
		/// </summary>
		public void remove_OnMigrateDocument(Inventor.ApplicationEventsSink_OnMigrateDocumentEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnMigrateDocumentDelegate) 
										&& tmpSinkHelper.m_OnMigrateDocumentDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Adds a helper carrying only m_OnRestart32BitHostDelegate; Advise failures propagate to
		/// the caller after the monitor is released.
		/// </summary>
		public void add_OnRestart32BitHost(Inventor.ApplicationEventsSink_OnRestart32BitHostEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnRestart32BitHostDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// The match check tests m_OnRestart32BitHostDelegate for null first, because helpers from
		/// other add methods leave it unset.
		/// </summary>
		public void remove_OnRestart32BitHost(Inventor.ApplicationEventsSink_OnRestart32BitHostEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnRestart32BitHostDelegate) 
										&& tmpSinkHelper.m_OnRestart32BitHostDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// A handler added here is recorded alongside helpers of every other kind in the single
		/// shared list.
		/// </summary>
		public void add_OnApplicationOptionChange(Inventor.ApplicationEventsSink_OnApplicationOptionChangeEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnApplicationOptionChangeDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Detaches the matched helper by cookie and releases the connection point only if no other
		/// helper of any kind remains.
		/// </summary>
		public void remove_OnApplicationOptionChange(Inventor.ApplicationEventsSink_OnApplicationOptionChangeEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnApplicationOptionChangeDelegate) 
										&& tmpSinkHelper.m_OnApplicationOptionChangeDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Builds a new sink helper per subscription, so the number of advisory connections equals
		/// the number of recorded helpers.
		/// </summary>
		public void add_OnMoveApplicationWindow(Inventor.ApplicationEventsSink_OnMoveApplicationWindowEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnMoveApplicationWindowDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// With no match, the scan visits each of the aCount helpers once and exits without
		/// changes.
		/// </summary>
		public void remove_OnMoveApplicationWindow(Inventor.ApplicationEventsSink_OnMoveApplicationWindowEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnMoveApplicationWindowDelegate) 
										&& tmpSinkHelper.m_OnMoveApplicationWindowDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Runs under the monitor on this instance, as do all other add and remove methods, so list
		/// updates never interleave.
		/// </summary>
		public void add_OnResizeApplicationWindow(Inventor.ApplicationEventsSink_OnResizeApplicationWindowEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnResizeApplicationWindowDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// RemoveAt and Unadvise act on the same helper, keeping the list in step with the
		/// connections that are still advised.
		/// </summary>
		public void remove_OnResizeApplicationWindow(Inventor.ApplicationEventsSink_OnResizeApplicationWindowEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnResizeApplicationWindowDelegate) 
										&& tmpSinkHelper.m_OnResizeApplicationWindowDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Stores the handler in m_OnMoveViewDelegate on a helper whose cookie came from its own
		/// Advise call.
		/// </summary>
		public void add_OnMoveView(Inventor.ApplicationEventsSink_OnMoveViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnMoveViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// First match wins: among several helpers holding equal m_OnMoveViewDelegate values, the
		/// one added earliest is removed.
		/// </summary>
		public void remove_OnMoveView(Inventor.ApplicationEventsSink_OnMoveViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnMoveViewDelegate) 
										&& tmpSinkHelper.m_OnMoveViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Uses the same pattern as the other add methods; a null connection point triggers Init,
		/// which also creates the helper list.
		/// </summary>
		public void add_OnResizeView(Inventor.ApplicationEventsSink_OnResizeViewEventHandler handler)
		{
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			Int32 tmpCookie;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				tmpSinkHelper = new Inventor.ApplicationEventsSink_SinkHelper();
				tmpCookie = 0;
				this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
				tmpSinkHelper.m_dwCookie = tmpCookie;
				tmpSinkHelper.m_OnResizeViewDelegate = handler;
				this.m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Releasing the COM connection point and clearing both fields happens only when this
		/// removal empties the list.
		/// </summary>
		public void remove_OnResizeView(Inventor.ApplicationEventsSink_OnResizeViewEventHandler handler)
		{
			Int32 aCount;
			Int32 i;
			Inventor.ApplicationEventsSink_SinkHelper tmpSinkHelper;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					aCount = this.m_aEventSinkHelpers.Count;
					i = 0;
					if ((0 < aCount))
					{
						do
						{
							tmpSinkHelper = ((Inventor.ApplicationEventsSink_SinkHelper)(this.m_aEventSinkHelpers[i]));
							if (((null != tmpSinkHelper.m_OnResizeViewDelegate) 
										&& tmpSinkHelper.m_OnResizeViewDelegate.Equals(handler)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
								if ((aCount > 1))
								{
									break;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							i = (i + 1);
						}
						while ((i < aCount));
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		public ApplicationEventsSink_EventProvider(object pServer)
		{
			// Holds the server only weakly, with trackResurrection false, so this provider does
			// not keep it alive. The cast runs immediately, so a server that does not implement
			// IConnectionPointContainer fails here with InvalidCastException rather than at the
			// first add.
			this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pServer)), false);
		}
		
		public void Dispose()
		{
			// Invokes Finalize through reflection. MethodInfo.Invoke dispatches virtually, so the
			// most derived Finalize defined for this object's type is the one that runs.
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			// Suppresses the runtime's later finalization, so the Finalize path just invoked does
			// not run a second time when the object is collected.
			System.GC.SuppressFinalize(this);
		}
	}
}

/*
 * Resolves host names for queued target computers on eight background threads and hands each
 * result to the UI thread as a new DnsLookupViewModel on the target. Start and Stop add or remove
 * computers in a shared pending list guarded by a lock. Each worker takes the alphabetically first
 * name, sets a view model holding just the target, queries DNS, then sets either the host name or
 * an error. Dispose only clears the running flag, so workers stop at their next check.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Linq;
using System.Windows.Threading;
using QuabeNix.Controls;
using QuabeNix.Net;

namespace QuabeNix.ZALVOTODeploy.Targets
{
	internal sealed class DnsLookup:IDisposable
	{
		private const int ThreadCount = 8;
		private readonly List<TargetComputerViewModel> _pending = new List<TargetComputerViewModel>();
		private readonly List<Thread> _threads = new List<Thread>(ThreadCount);
		private bool _isRunning = true;

		public DnsLookup()
		{
			while(_threads.Count < ThreadCount)
				_threads.Add(Threads.StartBackgroundThread(ProcessComputer, "DNS Lookup"));
		}

		public void Dispose()
		=>_isRunning = false;

		private TargetComputerViewModel GetNextComputer()
		{
			lock(_pending)
			{
				// Ordering ignores case, so "b" and "A" yield "A" first; on an empty list
				// FirstOrDefault gives null and nothing is removed.
				var computer = _pending.OrderBy(item=>item.Name.ToLower()).FirstOrDefault();
				_pending.Remove(computer);
				return computer;
			}
		}

		private void ProcessComputer()
		{
			while(_isRunning)
			{
				try
				{
					while(_isRunning)
					{
						/*
						 * Get next item
						 */
						var target=GetNextComputer();
						if(target == null)
							break;
						Application.Current.Dispatcher.BeginInvoke(new Action(()=>
						{
							target.DnsLookup=new DnsLookupViewModel(target);
						}));
						/*
						 * Perform query
						 */
						try
						{
							var hostName = QuabeNix.Net.Network.LookupHostName(target.Name);
							if (hostName == null)
								throw new Exception("Computer not found in DNS");
							Application.Current.Dispatcher.BeginInvoke(new Action(()=>
							{
								target.DnsLookup=new DnsLookupViewModel(target, hostName);
							}));
						}
						catch(Exception ex)
						{
							// Socket error codes 11001 and 11004 get the same not-found message as
							// a null host name.
							if(ex is SocketException && (ex as SocketException).ErrorCode.IsOneOf(11004, 11001))
								Application.Current.Dispatcher.BeginInvoke(new Action(()=>
								{
									target.DnsLookup=new DnsLookupViewModel(target, new Exception("Computer not found in DNS"));
								}));
							else
								Application.Current.Dispatcher.BeginInvoke(new Action(()=>
								{
									target.DnsLookup=new DnsLookupViewModel(target, ex);
								}));
						}
					}
				}
				catch(Exception ex)
				{
					Diagnostics.Log.Current.Debug(ex);
				}
				// Once the queue is empty or an unexpected error occurs, the worker waits 250 ms
				// before polling again.
				Thread.Sleep(TimeSpan.FromMilliseconds(250));
			}
		}

		public void Start(TargetComputerViewModel item)
		{
			lock(_pending)
				_pending.Add(item);
		}

		public void Stop(TargetComputerViewModel item)
		{
			lock(_pending)
				_pending.Remove(item);
		}
	}
}

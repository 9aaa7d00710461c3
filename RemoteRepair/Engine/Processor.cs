/*
 * Base for an ordered list of work items, with an abort flag and counts used for progress. Run
 * sets the flag and runs items in list order, checking the flag before each one, so Abort stops
 * the loop before the next item starts.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.RemoteRepair.Engine
{
	internal abstract class Processor
	{
		private bool _running;
		
		protected Processor()
		{
			Items = new List<ProcessorItem>();
		}

		internal int FinishedCount
		{
			get { return Items.Count(item => item != null && item.Finished); }
		}

		internal int ItemCount
		{
			get { return Items.Count; }
		}

		[NotNull]
		private List<ProcessorItem> Items { get; set; }

		internal void Abort()
		{
			_running = false;
		}

		protected void AddItems([NotNull] params ProcessorItem[] items)
		{
			Items.AddRange(items);
		}

		[NotNull]
		internal IEnumerable<ProcessorItem> GetItems()
		{
			return Items.ToArray();
		}

		internal void Run()
		{
			_running = true;

			foreach (var item in Items.TakeWhile(item => _running))
			{
				Assert.NotNull(item).Run();
			}

			// Cleanup runs only on the leading finished items and stops at the first null or
			// unfinished one.
			foreach (var item in Items.TakeWhile(item => item != null && item.Finished))
			{
				Assert.NotNull(item).Cleanup();
			}
		}
	}
}

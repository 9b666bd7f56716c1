using System;
using System.Collections;
using System.Text;

namespace OverLibWrapper.Collections
{
	/// <summary>
	/// Ordered commands of one popup or page. Add refuses a command that Equals one already held;
	/// Insert refuses nothing.
	/// </summary>
	public class OverlibCommandCollection : CollectionWithEvents
	{
		public OverlibCommandCollection()
		{
		}

		/// <summary>
		/// Returns the new index, or int.MinValue when an equal command is already in the collection.
		/// </summary>
		public int Add(OverlibCommand value)
		{
			if(Contains(value))
				return int.MinValue;
			return List.Add(value);
		}

		public void AddRange(OverlibCommand[] values)
		{
			foreach(OverlibCommand oc in values)
				Add(oc);
		}

		public void Insert(int index, OverlibCommand value)
		{
			List.Insert(index, value);
		}

		public void Remove(OverlibCommand value)
		{
			List.Remove(value);
		}

		public bool Contains(OverlibCommand value)
		{
			return List.Contains(value);
		}

		public bool IsDuplicate(OverlibCommand value)
		{
			return Contains(value);
		}

		public int IndexOf(OverlibCommand value)
		{
			return List.IndexOf(value);
		}

		public OverlibCommand this[int index]
		{
			get
			{
				return (OverlibCommand)List[index];
			}
		}

		public OverlibCommand[] ToArray()
		{
			return (OverlibCommand[])InnerList.ToArray(typeof(OverlibCommand));
		}

		/// <summary>
		/// The distinct plug-in script names of the commands, in the order first seen.
		/// </summary>
		public ArrayList PluginFiles
		{
			get
			{
				ArrayList files = new ArrayList();
				foreach(OverlibCommand oc in InnerList)
					if(oc.PlugInFileName.Length != 0 && !files.Contains(oc.PlugInFileName))
						files.Add(oc.PlugInFileName);
				return files;
			}
		}

		public bool ContainsPlugins
		{
			get{return PluginFiles.Count > 0;}
		}

		/// <summary>
		/// The argument string for overlib(...): each command joined by "," with Empty left out.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("");
			foreach(OverlibCommand oc in InnerList)
			{
				if(oc.IsEmpty)
					continue;
				if(sb.Length > 0)
					sb.Append(",");
				sb.Append(oc.ToString());
			}
			return sb.ToString();
		}
	}
}

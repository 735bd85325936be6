using System;
using System.Collections.Generic;

namespace RensaTor.Common.Base
{    
	/// <summary>
	/// Generic linked list
	/// </summary>
	/// <typeparam name="T"></typeparam>
	[CyTypeMapper] // We need to force the schemafx to map this type
	[System.Runtime.InteropServices.Guid("B3858667-193F-4956-8320-5AEDDA3D35A5")]
    [CySerializable(Version = 1, IsCapped = true)]
	public class CyLinkedList<T> : LinkedList<T>
	{
		public CyLinkedList() : base()
		{
		}
		
		public CyLinkedList(IEnumerable<T> collection) : base(collection)
		{
		}
		
		/// <summary>
		/// The list is left empty here; the items are restored by one of the fixup methods after
		/// the archiver has set fields.
		/// </summary>
		protected CyLinkedList(CyArchiver ar) : base()
		{
		}

		#region serialization 2008 and earlier

		/// <summary>
		/// Pack data before serialization
		/// </summary>
		[CyOnBeforeSerialization]
		void BeforeSerialization(CyInstanceDesc id, CyClassDesc cd)
		{
			// An empty list is stored as null rather than as a zero-length array, and the restore
			// step treats null as no items.
			T[] dataItems = CpyToArray();
			id.SetCustomField(cd, "array", dataItems);
		}

		/// <summary>
		/// Unpack data and set it after deserialization
		/// </summary>
		[CyOnDeserializationFixup]
		void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
		{
			T[] dataItems = (T[])id.GetCustomField(cd, "array");
			// Items are appended, so the list must be empty beforehand or the items would be added
			// twice.
			CpyFromArray(dataItems);
		}
		#endregion

		#region 2009 serialization

		/// <summary>
		/// Temporary tucket with our local data
		/// </summary>
		T[] m_serData;

		/// <summary>
		/// Pack data before serialization
		/// </summary>
		[CyOnBeforeSerializationV2]
		void BeforeSerializationV2(CyArchiver ar)
		{
			// The array exists only for the duration of a save: filled here, read by the archiver,
			// and cleared afterward.
			m_serData = CpyToArray();
		}

		/// <summary>
		/// Clear temporary stuff after serialization
		/// </summary>
		[CyOnAfterSerializationV2]
		void AfterSerializationV2(CyArchiver ar)
		{
			m_serData = null;
		}

		/// <summary>
		/// Unpack data and set it after deserialization
		/// </summary>
		[CyOnDeserializationFixupV2]
		void DeserializationFixupV2(CyInstanceDesc id, CyClassDesc cd)
		{
			CpyFromArray(m_serData);
			// Released once restored, so the list itself holds the only copy of the items.
			m_serData = null;
		}
		#endregion

		private void CpyFromArray(T[] arr)
		{
			if (arr == null)
			{
				return;
			}
			foreach (var a in arr)
			{
				AddLast(a);
			}
		}

		private T[] CpyToArray()
		{
			T[] arr = Count > 0 ? new T[Count] : null;
			if (arr != null)
			{
				CopyTo(arr, 0);
			}
			return arr;
		}
	}
}

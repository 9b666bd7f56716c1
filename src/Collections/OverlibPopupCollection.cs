/*
 * A typed collection of OverlibPopup items, plus a type converter that lets the designer write it
 * out as code. The typed Add, Remove, Insert, Contains and indexer work through List. The
 * ICollection constructor and OverlibCollection use InnerList directly. The converter turns a
 * collection into an InstanceDescriptor that names the ICollection constructor and passes the
 * inner list to it, so generated code rebuilds the collection through that constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using System.Collections;
using System.Drawing.Design;
using System.Reflection;


namespace OverLibWrapper.Collections
{
	[TypeConverter(typeof(OverlibPopupCollectionConverter)), 
		Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
	public class OverlibPopupCollection : CollectionWithEvents
	{
		public OverlibPopupCollection()
		{
		}

		/// <summary>
		/// The converter's InstanceDescriptor targets this constructor; the items go straight into
		/// InnerList rather than through List.
		/// </summary>
		public OverlibPopupCollection (ICollection ic) 
		{
			this.InnerList.AddRange (ic);

		}

		public ICollection OverlibCollection()
		{
			return this.InnerList;
		}

		public int Add (OverlibPopup value)
		{
			return (List.Add (value));
		}

		public void Remove (OverlibPopup value)
		{
			List.Remove(value);
		}
		public void Insert (int index, OverlibPopup value)
		{
			List.Insert(index, value);
		}	
		public bool Contains(OverlibPopup value)
		{
			return List.Contains(value);
		}
		public OverlibPopup this[int index]  
		{
			get 
			{
				// An item that is not an OverlibPopup comes back as null through the as cast
				// instead of throwing.
				return List[index] as OverlibPopup;
			}
		}
	}

	public class OverlibPopupCollectionConverter : CollectionConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string)) return true;
			else return base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			// Reporting InstanceDescriptor support is what makes the designer call ConvertTo below
			// when it serializes the property.
			if (destinationType == typeof(InstanceDescriptor)) return true;
			else return base.CanConvertTo(context, destinationType);
		}
		public override 
			object ConvertTo(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, 
			object value, 
			Type destinationType)
		{
			// Create an instance descriptor if required.
			if (destinationType == typeof(InstanceDescriptor)) 
			{
				// The lookup must match the single-ICollection constructor above, or ci is null
				// and the descriptor cannot rebuild the collection.
				ConstructorInfo ci = 
					typeof(OverlibPopupCollection).GetConstructor 
					(new Type[]{typeof(ICollection) });

				OverlibPopupCollection popups = (OverlibPopupCollection)value;

				return new InstanceDescriptor(ci, new object[]{popups.OverlibCollection()});
			}
			else 
				// Default method call.
				return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}

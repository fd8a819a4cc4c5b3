/*
 * Carries the outcome of a save callback: the callback type, an old value, a new value and a tag.
 * All four are fixed in the constructor and exposed read-only. In MapTransform's delete handling
 * only CallBackType is read, to act on CallBackSave.
 */
using System;

namespace Pelrobex.IManWebUI
{
	public class SaveCallBackEventArgs
	{
    private readonly SaveCallBackEventTypeEnum _callBackType;
    private readonly Object _newVal;
    private readonly Object _oldVal;
    private readonly Object _tag;

		public SaveCallBackEventArgs(SaveCallBackEventTypeEnum callBackType, Object oldValue, Object newValue, Object tag)
		{
      _callBackType = callBackType;
      _oldVal = oldValue;
      _newVal = newValue;
			_tag = tag;
		}

		public SaveCallBackEventTypeEnum CallBackType
		{
			get
			{
        return _callBackType;
			}
		}

		public Object OldValue
		{
			get
			{
        return _oldVal;
			}
		}

		public Object NewValue
		{
			get
			{
        return _newVal;
			}
		}

		public Object Tag
		{
			get
			{
				return _tag;
			}
		}
	}
}

/*
 * Records a value as a timeline of changes and answers what the value was at a given time. Changes
 * are kept in the order they are added. Both lookup and trimming assume ascending atTime, so
 * changes have to be added in time order.
 */
using System.Collections.Generic;
using System;


[System.Serializable]
public class ValueChangeTracker<T>
{
    [System.Serializable]
    public class ValueChange<U>
    {
        public float atTime;
        public U toValue;
        
        public ValueChange(float _atTime, U _toValue)
        {
            atTime = _atTime;
            toValue = _toValue;
        }
    }
    
    public List<ValueChange<T>> valueChanges;


    public ValueChangeTracker()
    {
        valueChanges = new List<ValueChange<T>>();
    }

    public ValueChangeTracker(T _startValue) : this()
    {
        AddChange(0, _startValue);
    }

    public void AddChange(float _atTime, T _toValue)
    {
        valueChanges.Add(new ValueChange<T>(_atTime, _toValue));
    }

    /// <summary>
    /// Returns the last change at or before the given time. With changes at 0 (A), 2 (B) and 5 (C),
    /// time 3 gives B and time -1 gives default(T).
    /// </summary>
    public T GetValue(float _time)
    {
        T toReturn = default(T);
        for (int i = 0; i < valueChanges.Count; i++)
        {
            if (valueChanges[i].atTime <= _time)
                toReturn = valueChanges[i].toValue;
            else
                break;
        }
        return toReturn;
    }

    /// <summary>
    /// Drops every change from the first one later than the given time onward; with changes at 0, 2
    /// and 5, RemoveToTime(2) keeps 0 and 2.
    /// </summary>
    public void RemoveToTime(float _toTime)
    {
        for (int i = 0; i < valueChanges.Count; i++)
        {
            if (valueChanges[i].atTime > _toTime)
            {
                valueChanges.RemoveRange(i, valueChanges.Count - i);
                break;
            }
        }

    }


    public override string ToString()
    {
        string valsStr = string.Empty;
        for (int i = 0; i < valueChanges.Count; i++)
        {
            valsStr += i + ". atTime " + valueChanges[i].atTime + " toValue " + valueChanges[i].toValue + "\n";
        }

        return string.Format("[IntStateChanges, Count = {0}]:\n{1}", valueChanges.Count, valsStr);
    }


}

/*
 * Pairs a current value and a record with a flag saying whether the record was beaten. Both values
 * are formatted through a single StatFormatter each time they are read, and the three-argument
 * constructor uses NoFormat.
 */
using UnityEngine;

public class Stat
{
    private object current;
    private object record;
    private bool recordBeaten;
    private StatFormatter formatter;

    public Stat(object current, object record, bool recordBeaten) : this(current, record, recordBeaten, new NoFormat())
    {}

    public Stat(object current, object record, bool recordBeaten, StatFormatter formatter)
    {
        this.current = current;
        this.record = record;
        this.recordBeaten = recordBeaten;
        this.formatter = formatter;
    }

    public string Current
    {
        get
        {
            // Formats on every read, so the formatter's cast must match the stored object's type;
            // TimeFormat, for example, needs a boxed int.
            return formatter.format(current);
        }
    }

    public string Record
    {
        get
        {
            return formatter.format(record);
        }
    }

    public bool RecordBeaten
    {
        get
        {
            return recordBeaten;
        }
    }


}

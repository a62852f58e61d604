// Stand-in for the framework's query objects (Welririx.Core.Data) and result pagers (Welririx.Core.Data.Paging).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Welririx.Core.Data
{
  public enum ComparisonOperator { Equal, NE, GreaterThan, Null, Like }

  /// <summary>How operatives are joined; the three spellings of each are the same value.</summary>
  public enum Concatinator { None = 0, AND = 1, OR = 2, And = AND, Or = OR, and = AND, or = OR }

  public abstract class DBOperative
  {
  }

  /// <summary>A property path ("Entity.Relation.Field") with a comparison, or without one in a select list.</summary>
  public class IDOperativeByCommonID : DBOperative
  {
    public IDOperativeByCommonID(string family, string propertyPath)
    {
      PropertyPath = propertyPath;
    }

    public IDOperativeByCommonID(string family, string propertyPath, object value)
      : this(family, propertyPath, ComparisonOperator.Equal, value)
    {
    }

    public IDOperativeByCommonID(string family, string propertyPath, ComparisonOperator op, object value)
      : this(family, propertyPath)
    {
      Operator = op;
      Value = value;
      IsCondition = true;
    }

    public string PropertyPath { get; private set; }
    public ComparisonOperator Operator { get; private set; }
    public object Value { get; private set; }
    public bool IsCondition { get; private set; }
  }

  /// <summary>Operatives in brackets: inner joins them, outer joins the nest to what follows it (None: AND).</summary>
  public class IDOpNestCollection : DBOperative
  {
    public IDOpNestCollection(DBOperativeCollection operatives, Concatinator inner, Concatinator outer)
    {
      Operatives = operatives;
      Inner = inner;
      Outer = outer;
    }

    public DBOperativeCollection Operatives { get; private set; }
    public Concatinator Inner { get; private set; }
    public Concatinator Outer { get; private set; }
  }

  public class DBOperativeCollection : IEnumerable<DBOperative>
  {
    private readonly List<DBOperative> _items = new List<DBOperative>();

    public bool IsDistinctSelection { set { } }

    public void Add(DBOperative operative)
    {
      _items.Add(operative);
    }

    public IEnumerator<DBOperative> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
  }
}

namespace Welririx.Core.Data.Paging
{
  /// <summary>Result tables of a query.</summary>
  public class DataSetPager
  {
    private readonly List<DataTablePager> _tables = new List<DataTablePager>();

    public DataSetPager(params DataTable[] tables)
    {
      foreach (DataTable t in tables)
        _tables.Add(new DataTablePager(t));
    }

    public IList<DataTablePager> Tables { get { return _tables; } }
  }

  /// <summary>Enumerates the rows of one result table.</summary>
  public class DataTablePager : IEnumerable
  {
    public DataTablePager(DataTable table)
    {
      Table = table;
    }

    public DataTable Table { get; private set; }

    public IEnumerator GetEnumerator()
    {
      return Table.Rows.GetEnumerator();
    }
  }
}

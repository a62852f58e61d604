// Stand-in for the framework's enumeration display configuration (Welririx.Core.Configuration); needs no configuration file.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Welririx.Core.Configuration
{
  public class EnumerationsConfig
  {
    public EnumerationUtil GetEnumerationUtil(Type enumType)
    {
      return new EnumerationUtil(enumType);
    }
  }

  /// <summary>Display texts of an enum: the member name split into words (for aliased values, the mixed-case name).</summary>
  public class EnumerationUtil
  {
    private readonly Type _type;

    public EnumerationUtil(Type enumType)
    {
      _type = enumType;
    }

    public string GetDisplayText(object enumValue)
    {
      if (enumValue == null)
        return string.Empty;
      object v = Enum.ToObject(_type, enumValue);
      string name = Enum.GetNames(_type).Where(n => Enum.Parse(_type, n).Equals(v)).OrderByDescending(n => n.Any(char.IsLower)).FirstOrDefault() ?? v.ToString();
      if (!name.Any(char.IsLower))
        name = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name.ToLowerInvariant());
      return Regex.Replace(name.Replace('_', ' '), "(?<=[a-z])(?=[A-Z])", " ");
    }
  }
}

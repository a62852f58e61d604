// Stand-in for the applet framework's core types (Welririx.Core): results, the server application
// and the user. Written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using Welririx.Core.Business;
using Welririx.Core.User;

namespace Welririx.Core
{
  public enum ResultSeverity { Success, Information, Failure, Error, Exception }

  /// <summary>Outcome of a framework call. Combined with +: the worst result wins.</summary>
  [Serializable]
  public class Result
  {
    private const long NoDataFoundCode = 100L;

    public Result(long code, ResultSeverity severity, string message)
    {
      Code = code;
      Severity = severity;
      Message = message;
    }

    public Result(long code, ResultSeverity severity, Exception ex)
      : this(code, severity, ex == null ? null : ex.ToString())
    {
    }

    public static Result Success { get { return new Result(0L, ResultSeverity.Success, (string)null); } }
    public static Result NoDataFound { get { return new Result(NoDataFoundCode, ResultSeverity.Information, "No data found"); } }

    public long Code { get; private set; }
    public ResultSeverity Severity { get; private set; }
    public string Message { get; private set; }

    public bool IsSuccess { get { return Code == 0L && Severity == ResultSeverity.Success; } }
    public bool IsNoDataFound { get { return Code == NoDataFoundCode && !HasFailed; } }
    public bool HasFailed { get { return Severity >= ResultSeverity.Failure; } }

    public Result Assert()
    {
      if (HasFailed)
        throw new ResultException(this);
      return this;
    }

    public static Result operator +(Result a, Result b)
    {
      if (a == null) return b;
      if (b == null) return a;
      return b.Severity > a.Severity ? b : a;
    }

    public override string ToString()
    {
      return string.Format("{0} {1}: {2}", Severity, Code, Message);
    }
  }

  public class ResultException : Exception
  {
    public ResultException(Result result) : base(result.ToString()) { }
  }

  /// <summary>Reads the named configuration sections of the application.</summary>
  public class ConfigContext
  {
    public object GetConfig(string name)
    {
      return ConfigurationManager.GetSection(name);
    }
  }

  public static class ServerApplication
  {
    private static readonly ConfigContext _config = new ConfigContext();
    private static readonly Configuration.EnumerationsConfig _enums = new Configuration.EnumerationsConfig();

    public static ConfigContext ConfigContext { get { return _config; } }
    public static Configuration.EnumerationsConfig EnumerationsConfig { get { return _enums; } }

    public static DateTime GetDateNow() { return DateTime.Now; }

    public static IComponent NewComponent(string moniker, IUser user)
    {
      return ComponentFactory.Create(moniker, user);
    }

    public static IComponent NewComponent(string moniker, object context, IUser user)
    {
      return ComponentFactory.Create(moniker, user);
    }

    public static T NewComponent<T>()
    {
      return ComponentFactory.Create<T>(User.StandInUser.Current);
    }
  }
}

namespace Welririx.Core.User
{
  public interface IUser
  {
    bool HasAccess(int accessId);
    bool HasPurchasedServerLicense(string license);
    UserPreferences Preferences { get; }
  }

  /// <summary>The user's preferences, kept for the session.</summary>
  [Serializable]
  public class UserPreferences
  {
    public string BrowserType { get; set; }
    public bool OpenNewWindows { get { return false; } }
    public void Save() { }
  }

  /// <summary>
  /// Stand-in for the signed-in user. Access ids come from the appSettings entry "GrantedAccessIds"
  /// (comma separated), or the environment variable WELRIRIX_GRANTED_ACCESS_IDS where it is set;
  /// no server licence is ever purchased here.
  /// </summary>
  public class StandInUser : IUser
  {
    private readonly HashSet<int> _granted = new HashSet<int>();
    private readonly UserPreferences _preferences;

    public StandInUser(string grantedIds, UserPreferences preferences)
    {
      foreach (string id in (grantedIds ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
        _granted.Add(int.Parse(id));
      _preferences = preferences ?? new UserPreferences();
    }

    /// <summary>The user of the current request, with the session's preferences.</summary>
    public static IUser Current
    {
      get
      {
        string granted = Environment.GetEnvironmentVariable("WELRIRIX_GRANTED_ACCESS_IDS") ?? ConfigurationManager.AppSettings["GrantedAccessIds"];
        HttpContext ctx = HttpContext.Current;
        UserPreferences prefs = ctx.Session["Welririx.Preferences"] as UserPreferences;
        if (prefs == null)
          ctx.Session["Welririx.Preferences"] = prefs = new UserPreferences();
        return new StandInUser(granted, prefs);
      }
    }

    public bool HasAccess(int accessId) { return _granted.Contains(accessId); }

    /// <summary>Licence check: the stand-in licence server always refuses.</summary>
    public bool HasPurchasedServerLicense(string license) { return false; }

    public UserPreferences Preferences { get { return _preferences; } }
  }
}

// Stand-in for the CDR modules (Welririx.CDR.*): building, use, planning and project applications, code enforcement cases, business and trade licences.
using System;
using Welririx.Core.Business;
using Addr = Welririx.Property.Address;
using Parc = Welririx.Property.Parcel;
using Prop = Welririx.Property.PropertyInformation;

namespace Welririx.CDR
{
  /// <summary>Both name sets in use: BUILDING = BuildingApplication, PLANNING = PlanApplication, PROJECTS = ProjectApplication, SUBDIVISIONS = UseApplication.</summary>
  public enum CDRProductFamily
  {
    BuildingApplication,
    PlanApplication,
    ProjectApplication,
    UseApplication,
    TradeLicense,
    BusinessLicense,
    BUILDING = BuildingApplication,
    PLANNING = PlanApplication,
    PROJECTS = ProjectApplication,
    SUBDIVISIONS = UseApplication
  }

  public interface IApplication : IComponent
  {
    CDRProductFamily CDRProductFamily { get; }
  }

  public interface IProcessState : IComponent
  {
    string Code { get; }
  }

  /// <summary>What every CDR record has: its base application record and its milestone.</summary>
  public interface ICdrRecord : IComponent
  {
    IApplication Application { get; }
    IProcessState ProcessState { get; }
  }

  public class Application : Component, IApplication
  {
    public CDRProductFamily CDRProductFamily { get { return (CDRProductFamily)G("CDRProductFamily"); } }
  }

  public class ProcessState : Component, IProcessState
  {
    public string Code { get { return Str("Code"); } }
  }

  /// <summary>Base of the CDR records. Address, Parcel and Property are never null: key 1 is the "none" record.</summary>
  public abstract class CdrRecord : Component, ICdrRecord
  {
    public IApplication Application { get { return (IApplication)G("Application"); } }
    public IProcessState ProcessState { get { return (IProcessState)G("ProcessState"); } }
    public Addr Address { get { return (Addr)G("Address"); } }
    public string AddressID { get { return Address == null ? null : Address.ToString(); } }
    public Parc Parcel { get { return (Parc)G("Parcel"); } }
    public Prop Property { get { return (Prop)G("Property"); } }
    public DateTime? ExpireDateTime { get { return Date("ExpireDateTime"); } }
  }
}

namespace Welririx.CDR.Building
{
  public interface IBuildingApplication : ICdrRecord
  {
    int BuildingApplicationKey { get; }
    string ApplicationName { get; }
    string BuildingApplicationStatus { get; }
    DateTime? ApplicationDateTime { get; }
    DateTime? PermitIssuedDateTime { get; }
  }
}

namespace Welririx.CDR.Use
{
  public interface IUseApplication : ICdrRecord
  {
    int UseApplicationKey { get; }
    string ApplicationName { get; }
    string UseApplicationStatus { get; }
    DateTime? ApplicationDateTime { get; }
    DateTime? PermitIssuedDateTime { get; }
  }
}

namespace Welririx.CDR.Planning
{
  public interface IPlanningApplication : ICdrRecord
  {
    int PlanningApplicationKey { get; }
    string PlanApplicationStatus { get; }
    DateTime? ApplicationDateTime { get; }
    DateTime? ApprovedDateTime { get; }
  }
}

namespace Welririx.CDR.Project
{
  public interface IProjectApplication : ICdrRecord
  {
    int ProjectApplicationKey { get; }
    string ProjectPhaseName { get; }
    string ProjectApplicationStatus { get; }
    DateTime? ApplicationDateTime { get; }
    DateTime? ApprovedDateTime { get; }
  }
}

namespace Welririx.CDR.CodeEnforcement
{
  public interface ICase : ICdrRecord
  {
    int CaseKey { get; }
    string CaseNumber { get; }
    string CaseName { get; }
    string CaseType { get; }
    string CaseInfoStatus { get; }
    string ResolutionCode { get; }
    string CaseGroup { get; }
    DateTime? CaseDateTime { get; }
    DateTime? ResolvedDateTime { get; }
    DateTime? ExpireDateTime { get; }
    Addr Address { get; }
    string AddressID { get; }
    Parc Parcel { get; }
    Prop Property { get; }
  }

  public class Case : CdrRecord, ICase
  {
    public int CaseKey { get { return Int("CaseKey"); } }
    public string CaseNumber { get { return Str("CaseNumber"); } }
    public string CaseName { get { return Str("CaseName"); } }
    public string CaseType { get { return Str("CaseType"); } }
    public string CaseInfoStatus { get { return Str("CaseInfoStatus"); } }
    public string ResolutionCode { get { return Str("ResolutionCode"); } }
    public string CaseGroup { get { return Str("CaseGroup"); } }
    public DateTime? CaseDateTime { get { return Date("CaseDateTime"); } }
    public DateTime? ResolvedDateTime { get { return Date("ResolvedDateTime"); } }
  }

  public class CaseCollection : ComponentCollection
  {
  }
}

namespace Welririx.CDR.BusinessLicense
{
  public interface IEndorsementCollection : IComponentCollection
  {
    int GetTotalCount();
  }

  public interface ILicenseApplication : ICdrRecord
  {
    int LicenseKey { get; }
    string LicenseNumber { get; }
    string LicenseType { get; }
    string LicenseCategory { get; }
    string BusinessName { get; }
    string BusinessLicenseStatus { get; }
    IEndorsementCollection Endorsements { get; }
    DateTime? LicenseDateTime { get; }
    DateTime? LicenseIssuedDateTime { get; }
    DateTime? InactiveDateTime { get; }
    DateTime? ExpireDateTime { get; }
    Addr Address { get; }
    string AddressID { get; }
  }

  public class LicenseApplication : CdrRecord, ILicenseApplication
  {
    public int LicenseKey { get { return Int("LicenseKey"); } }
    public string LicenseNumber { get { return Str("LicenseNumber"); } }
    public string LicenseType { get { return Str("LicenseType"); } }
    public string LicenseCategory { get { return Str("LicenseCategory"); } }
    public string BusinessName { get { return Str("BusinessName"); } }
    public string BusinessLicenseStatus { get { return Str("BusinessLicenseStatus"); } }
    public IEndorsementCollection Endorsements { get { return (IEndorsementCollection)G("Endorsements"); } }
    public DateTime? LicenseDateTime { get { return Date("LicenseDateTime"); } }
    public DateTime? LicenseIssuedDateTime { get { return Date("LicenseIssuedDateTime"); } }
    public DateTime? InactiveDateTime { get { return Date("InactiveDateTime"); } }
  }

  public class LicenseApplicationCollection : ComponentCollection
  {
  }

  public class EndorsementCollection : ComponentCollection, IEndorsementCollection
  {
    public int GetTotalCount()
    {
      return Count;
    }
  }
}

namespace Welririx.CDR.TradeLicense
{
  public interface ITradeLicense : ICdrRecord
  {
    int TradeLicenseKey { get; }
    string TradeStatus { get; }
  }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.External;
namespace Microsoft.Applications.Telemetry.DataModels {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using Microsoft.Bond;

	/// <summary>
	/// Base class for Event and Trace
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
	public class Record : Microsoft.Bond.IBondSerializable, Microsoft.Bond.IGenericSerializer
	{
		internal const int    EventNameMaxLength   = 100;
		internal const char   EscapeCharacter      = '_';
		static readonly DateTime LastValidDate = new DateTime(2000, 1, 1);

		// Compiled regex shared by all records for event name validation
		protected static Regex EventNameRules = new Regex("^[a-zA-Z0-9]([a-zA-Z0-9]|_){2,98}[a-zA-Z0-9]$", RegexOptions.Compiled); 

		/// <summary>
		/// Record Constructor defined by Type and Event Type
		/// </summary>
		public Record(string type, string eventType) : this()
		{
			if (string.IsNullOrWhiteSpace(type))
			{
				throw new ArgumentException("String value cannot be null or whitespace", "type");
			}

			if(string.IsNullOrWhiteSpace(eventType))
			{
				throw new ArgumentException("String value cannot be null or whitespace", "eventType");
			}

			this.Init();
			this.Type = type.ToLowerInvariant();
			this.EventType = eventType.ToLowerInvariant();
		}

		/// <summary>
		/// Gets whether this Record is Valid to be uploaded to ARIA. This check is called where live ARIA events/traces are passed from the client-side code.
		/// </summary>
		/// 
		public bool Valid
		{
			get {
				string msg;
				return IsValid(out msg);
			}
		}

		/// <summary>
		/// Gets whether this Record is Valid to be uploaded to ARIA, validates if live ARIA events/traces are passed from the client-side code.
		/// </summary>
		/// <param name="reason">
		/// This parameter will contain a message about why this method returned false.
		/// This should only be set when validation fails. 
		/// </param>
		public bool IsValid(out string reason)
		{
			reason = string.Empty;

			if (string.IsNullOrWhiteSpace(this.Id))
			{
				reason = String.Format("Guid was empty or white space only: {0}", this.Id);
				return false;
			}

            if (string.IsNullOrEmpty(this.Type))
            {
				reason = string.Format("Type was null or empty!");
                return false;
            }

			if (string.IsNullOrEmpty(this.EventType))
			{
				reason = string.Format("EventType was null or empty!");
				return false;
			}

			if (false == EventNameRules.IsMatch(this.EventType))
			{
				reason = "EventType does not confirm to regular expression ^[a-zA-Z0-9]([a-zA-Z0-9]|_){2,98}[a-zA-Z0-9]$";
				return false;
			}

            DateTime timestamp = Timestamp.FromEpochMillis();
			if (timestamp < LastValidDate)
			{
				reason = string.Format("Timestamp was older than {0}, it was: {1}", LastValidDate, timestamp);
				return false;
			}

			return true;
		}

        internal void Dispose()
        {
            if (RecordType == RecordType.TraceLog)
            {
                BufferPoolInstances.Records.ReturnItem(this);
            }
        }

		internal void Init()
		{
			this.Id = Guid.NewGuid().ToString();
			this.Timestamp = DateTime.UtcNow.ToEpochMillis();
			RecordType = RecordType.Event;
		}		

		internal static string EscapeEventType(string eventType)
		{
			int? firstIndex = null;
			for(int index = 0; index < eventType.Length; ++index)
			{
				if (eventType[index] < 128 && Char.IsLetterOrDigit(eventType[index]))
				{
					firstIndex = index;
					break;
				}
			}

			int? lastIndex = null;
			for(int index = eventType.Length - 1; index >= 0; --index)
			{
				if (eventType[index] < 128 && Char.IsLetterOrDigit(eventType[index]))
				{
					lastIndex = index;
					break;
				}
			}

			Preconditions.IsNotNull(firstIndex, "EventType [{0}] consists of illegal characters only and it can't be escaped to match [{1}]",eventType, EventNameRules.ToString());
			Preconditions.IsNotNull(lastIndex, "EventType [{0}] consists of illegal characters only and it can't be escaped to match [{1}]",eventType, EventNameRules.ToString());

			int eventTypeLength = lastIndex.Value - firstIndex.Value + 1;
			Preconditions.IsTrue(eventTypeLength >= 4, "After truncating illegal characters from the beginning and end EventType [{0}] is too short to match [{1}], it has {2} characters",eventType, EventNameRules.ToString(),eventTypeLength);

			char[] seq = eventType.Substring(firstIndex.Value, Math.Min(EventNameMaxLength, eventTypeLength)).ToCharArray();

			for(int index = 0; index < seq.Length; ++index)
			{
				if (seq[index] >= 128 || !Char.IsLetterOrDigit(seq[index])) {
					seq[index] = EscapeCharacter;
				}
			}
			
			// The cut may end on an escaped character, which the name rule does not allow last.
			return new string(seq).TrimEnd(EscapeCharacter);
		}

		/// <summary>
		/// Globally unique identifer (GUID) to Record
		/// </summary>
		public string Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		/// <summary>
		/// Contexts to be uploaded with a Record
		/// </summary>
		/// <remarks>
		/// Each entry in this container is a single context value. Use ConfigurationIds to declare
		/// which value arrives with which tenant ID.
		/// </remarks>
		public List<string> Context
		{
			get { return m_Context; }
			set { m_Context = value; }
		}

		/// <summary>
		/// Timestamp for time record was generated
		/// </summary>
		public long Timestamp
		{
			get { return m_Timestamp; }
			set { m_Timestamp = value; }
		}

		/// <summary>
		/// List of TenantToken Ids mapped to context ids and/or data packages ids, if set.
		/// </summary>
		/// <remarks>
		///	Tenant tokens associated to be uploaded with a Record. IDs uploaded need to match 
		/// TenantTokens (as defined by caller in Configuration).
		/// </remarks>
		public Dictionary<string, string> ConfigurationIds
		{
			get { return m_ConfigurationIds; }
			set { m_ConfigurationIds = value; }
		}

		/// <summary>
		/// Set this to the category of the event.
		/// </summary>
		public string Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		/// <summary>
		/// Set this to an event name that indicates behavior which occurred in the past.
		/// </summary>
		/// <remarks>
		/// MUST begin with a letter and only contain alpha numeric characters. 
		///	MUST be lowercase
		/// Sent as Name attribute of ARIA event, effects how ARIA tools interpret events
		/// </remarks>
		public string EventType
		{
			get { return m_EventType; }
			set { m_EventType = value; }
		}

		/// <summary>
		/// Numeric code to indicate success or failure of an event
		/// </summary>
		public int ResultCode
		{
			get { return m_ResultCode; }
			set { m_ResultCode = value; }
		}

		/// <summary>
		/// Human-readable description of what led to the current error.
		/// </summary>
		public string ResultDetail
		{
			get { return m_ResultDetail; }
			set { m_ResultDetail = value; }
		}

		/// <summary>
		/// String value that describes the event
		/// </summary>
		public string ResultValue
		{
			get { return m_ResultValue; }
			set { m_ResultValue = value; }
		}

		/// <summary>
		/// PUID of user at start of operation
		/// </summary>
		/// <remarks>
		/// As hexadecimal string, '0x' prefix added when uploaded to ARIA
		/// </remarks>
		public string InitiatingUser
		{
			get { return m_InitiatingUser; }
			set { m_InitiatingUser = value; }
		}

		/// <summary>
		/// Endpoint id of user at start of operation
		/// </summary>
		public string InitiatingUserEndpoint
		{
			get { return m_InitiatingUserEndpoint; }
			set { m_InitiatingUserEndpoint = value; }
		}

		/// <summary>
		/// PUID followed by endpoints of users targeted by operation
		/// </summary>
		/// <remarks>
		/// Field is in the following format with none, one or many repetitions of PUID followed by endpoints per PUID.
		///		<PUID>:<endpoint id>:<endpoint id>../<PUID>:<endpoint id>../
		/// PUID can be in any of the following 3 formats 
		/// 1. numeric
		/// 2. 0x{hex number}
		/// 3. First&Last&{hex number}
		/// </remarks>
		public List<string> TargetUsers
		{
			get { return m_TargetUsers; }
			set { m_TargetUsers = value; }
		}

		/// <summary>
		/// List of custom fields that will be added as top-level event properties to the
		/// event uploaded to ARIA
		/// </summary>
		/// <remarks>
		/// Key in map is used as name of top-level event property in ARIA event and value is placed in ARIA property value.
		/// </remarks>
		public Dictionary<string, string> Extension
		{
			get { return m_Extension; }
			set { m_Extension = value; }
		}

		/// <summary>
		/// Timestamp for start of the sampling period
		/// </summary>
		public long SampleTimestamp
		{
			get { return m_SampleTimestamp; }
			set { m_SampleTimestamp = value; }
		}

		/// <summary>
		/// Determines the rate of which data is captured.
		/// </summary>
		/// <remarks>
		/// string that describes sample interval following a particular pattern.
		///		<num><unit>[<num><unit>]..
		///			units: DS (deciseconds), S(seconds), M(minutes), H(hours), D(days)
		///		example: 15MIN - sample interval is 15 minutes
		///		example: 15MIN1H - samples reported every 15 minutes and every hour, if 15 minutes is used, the hour instance does not get reported
		///		example: Empty/Missing will indicate that no sampling_interval has been implemented, e.g. normal sampling is happening (1-1)
		/// </remarks>
		public string SampleRate
		{
			get { return m_SampleRate; }
			set { m_SampleRate = value; }
		}

		/// <summary>
		/// Represents measures over periods of time
		/// </summary>
		public Dictionary<string, List<long>> SamplingData
		{
			get { return m_SamplingData; }
			set { m_SamplingData = value; }
		}

		/// <summary>
		/// The UI versionNumber of the client (or calling) application
		/// </summary>
		public string InitiatingUiVersion
		{
			get { return m_InitiatingUiVersion; }
			set { m_InitiatingUiVersion = value; }
		}

		public Dictionary<string, string> PstnNumbers
		{
			get { return m_PstnNumbers; }
			set { m_PstnNumbers = value; }
		}

		public Dictionary<string, string> ContextIds
		{
			get { return m_ContextIds; }
			set { m_ContextIds = value; }
		}

		public string InitiatingUserEndpointType
		{
			get { return m_InitiatingUserEndpointType; }
			set { m_InitiatingUserEndpointType = value; }
		}

		/// <summary>
		/// The PUID of user initiating this event/trace
		/// </summary>
		public User InitiatingUserComposite
		{
			get { return m_InitiatingUserComposite; }
			set { m_InitiatingUserComposite = value; }
		}

		/// <summary>
		/// The PUIDs of users targeted by this event/trace
		/// </summary>
		public List<User> TargetUsersComposite
		{
			get { return m_TargetUsersComposite; }
			set { m_TargetUsersComposite = value; }
		}

		/// <summary>
		/// List of phone number prefix, and actual number.
		/// </summary>    
		public Dictionary<string, Pstn> PstnNumbersComposite
		{
			get { return m_PstnNumbersComposite; }
			set { m_PstnNumbersComposite = value; }
		}

		/// <summary>
		/// Record type for the new v3 schema. Used to determine upload schema.
        /// If 'RecordType' is not provided upload is determined by following conditions:
        /// (a) As TraceLog
        ///  Record has LogLevel set?
		///  -OR-
		///  Type=connectiondata and EventType=trace? 
		///  (e.g. builds records that were submitted with RecordType=Event, shouldn't break anyone)
		///  -AND-
		/// (b) As ARIA Event
		///  Else, Record should have RecordType=Event or not set and interpreted as RecordType=Event. 
        /// Please always explicity set 'RecordType' for new code.(TraceLog (value=1) for Diagnostics and Event (Value=0) for ARIA)
		/// </summary>
		public RecordType RecordType
		{
			get { return m_RecordType; }
			set { m_RecordType = value; }
		}

		/// <summary>
		/// Not used by ARIA (Will be represented as Int, used by upload components to get numeric value per field)
		/// </summary>    
		public Dictionary<string, long> ExtensionInt64
		{
			get { return m_ExtensionInt64; }
			set { m_ExtensionInt64 = value; }
		}

		/// <summary>
		/// Not used by ARIA (Will be represented as Double, used by upload components to get numeric value per field)
		/// </summary>    
		public Dictionary<string, double> ExtensionDouble
		{
			get { return m_ExtensionDouble; }
			set { m_ExtensionDouble = value; }
		}

		/// <summary>
		/// Meeting Information
		/// </summary>
		public Conference ConferenceComposite
		{
			get { return m_ConferenceComposite; }
			set { m_ConferenceComposite = value; }
		}

		/// <summary>
		/// ExceptionInfo Information
		/// </summary>
		public ExceptionInfo ExceptionInfo
		{
			get { return m_ExceptionInfo; }
			set { m_ExceptionInfo = value; }
		}

		/// <summary>
		/// List of PII custom fields that will be added as top-level event properties to the
		/// event uploaded to ARIA
		/// </summary>
		/// <remarks>
		/// Key in map is used as name of top-level event property in ARIA event and value is placed in ARIA property value.
		/// </remarks>
		public Dictionary<string, PII> PIIExtensions
		{
			get { return m_PIIExtensions; }
			set { m_PIIExtensions = value; }
		}

		/// <summary>
		/// Returns full name for the type.
		/// </summary>
		public static string GetFullyQualifiedName() { return Record.__internal.sc_structQualifiedName; }

		/// <summary>
		/// Default constructor. Invokes Reset method for initialization.
		/// </summary>
		public Record()
		{
            this.Reset();
		}


		/// <summary>
		/// Reset fields to their default values.
		/// </summary>
		public virtual void Reset()
		{
            this.Reset(__internal.sc_structName, __internal.sc_structQualifiedName);
		}

		/// Reset members (no control over access level) to their default values.
		protected void Reset(string name, string qualifiedName)
		{
			this.ResetImpl(name, qualifiedName);
		}

		/// Reset members to their default values.
		private void ResetImpl(string name, string qualifiedName)
		{
			// m_Id
			this.m_Id = null;

			// m_Context
			if (null == this.m_Context)
			{
				this.m_Context = new List<string>();
			}
			else
			{
				this.m_Context.Clear();
			}

			// m_Timestamp
			this.m_Timestamp = (long)0;

			// m_ConfigurationIds
			if (null == this.m_ConfigurationIds)
			{
				this.m_ConfigurationIds = new Dictionary<string, string>();
			}
			else
			{
				this.m_ConfigurationIds.Clear();
			}

			// m_Type
			this.m_Type = null;

			// m_EventType
			this.m_EventType = null;

			// m_ResultCode
			this.m_ResultCode = (int)0;

			// m_ResultDetail
			this.m_ResultDetail = null;

			// m_ResultValue
			this.m_ResultValue = null;

			// m_InitiatingUser
			this.m_InitiatingUser = null;

			// m_InitiatingUserEndpoint
			this.m_InitiatingUserEndpoint = null;

			// m_TargetUsers
			if (null == this.m_TargetUsers)
			{
				this.m_TargetUsers = new List<string>();
			}
			else
			{
				this.m_TargetUsers.Clear();
			}

			// m_Extension
			if (null == this.m_Extension)
			{
				this.m_Extension = new Dictionary<string, string>();
			}
			else
			{
				this.m_Extension.Clear();
			}

			// m_SampleTimestamp
			this.m_SampleTimestamp = (long)0;

			// m_SampleRate
			this.m_SampleRate = null;

			// m_SamplingData
			if (null == this.m_SamplingData)
			{
				this.m_SamplingData = new Dictionary<string, List<long>>();
			}
			else
			{
				this.m_SamplingData.Clear();
			}

			// m_InitiatingUiVersion
			this.m_InitiatingUiVersion = null;

			// m_PstnNumbers
			if (null == this.m_PstnNumbers)
			{
				this.m_PstnNumbers = new Dictionary<string, string>();
			}
			else
			{
				this.m_PstnNumbers.Clear();
			}

			// m_ContextIds
			if (null == this.m_ContextIds)
			{
				this.m_ContextIds = new Dictionary<string, string>();
			}
			else
			{
				this.m_ContextIds.Clear();
			}

			// m_InitiatingUserEndpointType
			this.m_InitiatingUserEndpointType = null;

			// m_InitiatingUserComposite
			this.m_InitiatingUserComposite = null;

			// m_TargetUsersComposite
			if (null == this.m_TargetUsersComposite)
			{
				this.m_TargetUsersComposite = new List<User>();
			}
			else
			{
				this.m_TargetUsersComposite.Clear();
			}

			// m_PstnNumbersComposite
			if (null == this.m_PstnNumbersComposite)
			{
				this.m_PstnNumbersComposite = new Dictionary<string, Pstn>();
			}
			else
			{
				this.m_PstnNumbersComposite.Clear();
			}

			// m_RecordType
			this.m_RecordType = Microsoft.Applications.Telemetry.DataModels.RecordType.NotSet;

			// m_ExtensionInt64
			if (null == this.m_ExtensionInt64)
			{
				this.m_ExtensionInt64 = new Dictionary<string, long>();
			}
			else
			{
				this.m_ExtensionInt64.Clear();
			}

			// m_ExtensionDouble
			if (null == this.m_ExtensionDouble)
			{
				this.m_ExtensionDouble = new Dictionary<string, double>();
			}
			else
			{
				this.m_ExtensionDouble.Clear();
			}

			// m_ConferenceComposite
			this.m_ConferenceComposite = null;

			// m_ExceptionInfo
			this.m_ExceptionInfo = null;

			// m_PIIExtensions
			this.m_PIIExtensions = null;

		}


		/// <summary>
		/// Clone current object. 
		/// </summary>
		public virtual IBondSerializable Clone()
		{
			Record clone = new Record();
			this.CopyTo(clone);
			return clone;
		}

		/// <summary>
		/// Copies all values of the current object into the given record.
		/// </summary>
		public void CopyTo(Record that)
		{
			if (null == that)
			{
				throw new ArgumentNullException("that");
			}

			that.Id = this.Id;

			if (null != this.Context)
			{
				if (null == that.Context)
				{
					that.Context = new List<string>();
				}
				else
				{
					that.Context.Clear();
				}
				foreach (string item in this.Context)
				{
					that.Context.Add(item);
				}
			}
			else
			{
				that.Context = null;
			}

			that.Timestamp = this.Timestamp;

			if (null != this.ConfigurationIds)
			{
				if (null == that.ConfigurationIds)
				{
					that.ConfigurationIds = new Dictionary<string, string>();
				}
				else
				{
					that.ConfigurationIds.Clear();
				}
				foreach (KeyValuePair<string, string> element in this.ConfigurationIds)
				{
					that.ConfigurationIds[element.Key] = element.Value;
				}
			}
			else
			{
				that.ConfigurationIds = null;
			}

			that.Type = this.Type;
			that.EventType = this.EventType;
			that.ResultCode = this.ResultCode;
			that.ResultDetail = this.ResultDetail;
			that.ResultValue = this.ResultValue;
			that.InitiatingUser = this.InitiatingUser;
			that.InitiatingUserEndpoint = this.InitiatingUserEndpoint;

			if (null != this.TargetUsers)
			{
				if (null == that.TargetUsers)
				{
					that.TargetUsers = new List<string>();
				}
				else
				{
					that.TargetUsers.Clear();
				}
				foreach (string item in this.TargetUsers)
				{
					that.TargetUsers.Add(item);
				}
			}
			else
			{
				that.TargetUsers = null;
			}

			if (null != this.Extension)
			{
				if (null == that.Extension)
				{
					that.Extension = new Dictionary<string, string>();
				}
				else
				{
					that.Extension.Clear();
				}
				foreach (KeyValuePair<string, string> element in this.Extension)
				{
					that.Extension[element.Key] = element.Value;
				}
			}
			else
			{
				that.Extension = null;
			}

			that.SampleTimestamp = this.SampleTimestamp;
			that.SampleRate = this.SampleRate;

			if (null != this.SamplingData)
			{
				if (null == that.SamplingData)
				{
					that.SamplingData = new Dictionary<string, List<long>>();
				}
				else
				{
					that.SamplingData.Clear();
				}
				foreach (KeyValuePair<string, List<long>> element in this.SamplingData)
				{
					List<long> samples = null;
					if (null != element.Value)
					{
						samples = new List<long>();
						foreach (long sample in element.Value)
						{
							samples.Add(sample);
						}
					}
					that.SamplingData[element.Key] = samples;
				}
			}
			else
			{
				that.SamplingData = null;
			}

			that.InitiatingUiVersion = this.InitiatingUiVersion;

			if (null != this.PstnNumbers)
			{
				if (null == that.PstnNumbers)
				{
					that.PstnNumbers = new Dictionary<string, string>();
				}
				else
				{
					that.PstnNumbers.Clear();
				}
				foreach (KeyValuePair<string, string> element in this.PstnNumbers)
				{
					that.PstnNumbers[element.Key] = element.Value;
				}
			}
			else
			{
				that.PstnNumbers = null;
			}

			if (null != this.ContextIds)
			{
				if (null == that.ContextIds)
				{
					that.ContextIds = new Dictionary<string, string>();
				}
				else
				{
					that.ContextIds.Clear();
				}
				foreach (KeyValuePair<string, string> element in this.ContextIds)
				{
					that.ContextIds[element.Key] = element.Value;
				}
			}
			else
			{
				that.ContextIds = null;
			}

			that.InitiatingUserEndpointType = this.InitiatingUserEndpointType;
			that.InitiatingUserComposite = (null == this.InitiatingUserComposite) ? null : (User)this.InitiatingUserComposite.Clone();

			if (null != this.TargetUsersComposite)
			{
				if (null == that.TargetUsersComposite)
				{
					that.TargetUsersComposite = new List<User>();
				}
				else
				{
					that.TargetUsersComposite.Clear();
				}
				foreach (User user in this.TargetUsersComposite)
				{
					that.TargetUsersComposite.Add((null == user) ? null : (User)user.Clone());
				}
			}
			else
			{
				that.TargetUsersComposite = null;
			}

			if (null != this.PstnNumbersComposite)
			{
				if (null == that.PstnNumbersComposite)
				{
					that.PstnNumbersComposite = new Dictionary<string, Pstn>();
				}
				else
				{
					that.PstnNumbersComposite.Clear();
				}
				foreach (KeyValuePair<string, Pstn> element in this.PstnNumbersComposite)
				{
					that.PstnNumbersComposite[element.Key] = (null == element.Value) ? null : (Pstn)element.Value.Clone();
				}
			}
			else
			{
				that.PstnNumbersComposite = null;
			}

			that.RecordType = this.RecordType;

			if (null != this.ExtensionInt64)
			{
				if (null == that.ExtensionInt64)
				{
					that.ExtensionInt64 = new Dictionary<string, long>();
				}
				else
				{
					that.ExtensionInt64.Clear();
				}
				foreach (KeyValuePair<string, long> element in this.ExtensionInt64)
				{
					that.ExtensionInt64[element.Key] = element.Value;
				}
			}
			else
			{
				that.ExtensionInt64 = null;
			}

			if (null != this.ExtensionDouble)
			{
				if (null == that.ExtensionDouble)
				{
					that.ExtensionDouble = new Dictionary<string, double>();
				}
				else
				{
					that.ExtensionDouble.Clear();
				}
				foreach (KeyValuePair<string, double> element in this.ExtensionDouble)
				{
					that.ExtensionDouble[element.Key] = element.Value;
				}
			}
			else
			{
				that.ExtensionDouble = null;
			}

			that.ConferenceComposite = (null == this.ConferenceComposite) ? null : (Conference)this.ConferenceComposite.Clone();
			that.ExceptionInfo = (null == this.ExceptionInfo) ? null : (Microsoft.Applications.Telemetry.DataModels.ExceptionInfo)this.ExceptionInfo.Clone();

			if (null != this.PIIExtensions)
			{
				if (null == that.PIIExtensions)
				{
					that.PIIExtensions = new Dictionary<string, PII>();
				}
				else
				{
					that.PIIExtensions.Clear();
				}
				foreach (KeyValuePair<string, PII> element in this.PIIExtensions)
				{
					that.PIIExtensions[element.Key] = (null == element.Value) ? null : (PII)element.Value.Clone();
				}
			}
			else
			{
				that.PIIExtensions = null;
			}
		}

		/// <summary>
		/// Deserialize data from marshaled bond stream to current object.
		/// </summary>
		public virtual void Unmarshal(Stream input)
		{
			Bond.Marshaler.Unmarshal(input, this);
		}

		/// <summary>
		/// Deserialize data from marshaled bond stream to current object.
		/// Rest of data uses provided schema.
		/// </summary>
		public virtual void Unmarshal(Stream input, IBondSerializable schema)
		{
			Bond.Marshaler.Unmarshal(input
				, (schema) as SchemaDef
				, this);
		}

		/// <summary>
		/// Deserializes data from IProtocolReader. 
		/// User will typically use generated RuntimeSchema property to obtain instance of IProtocolReader.
		/// </summary>
		public virtual void Read(IProtocolReader reader)
		{
			if (false == reader.HasCapability(Protocol.TAGGED))
			{
				this.ReadUntagged(reader);
				return;
			}

			if (reader.HasCapability(Protocol.CLONEABLE))
			{
				// In-situ pull parser requires cloning, as Read is typically called on
                // the original container reader not nested readers.
				reader = reader.Clone();
			}

			bool isPartialStruct;
			this.Read(reader, out isPartialStruct);

			if (isPartialStruct)
			{
				ReadHelper.SkipPartialStruct(reader);
			}
		}

		/// <summary>
		/// Deserializes data from IProtocolReader.
		/// Rest of data uses provided schema.
		/// </summary>
		public virtual void Read(IProtocolReader reader, IBondSerializable schema)
		{
			this.Read(ProtocolHelper.CreateReader(reader, schema));
		}
		protected void ReadUntagged(IProtocolReader reader)
		{
			bool omitProperties = reader.HasCapability(Protocol.CAN_OMIT_FIELDS);

			this.Reset();

			reader.ReadStructBegin();

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.Id = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_Context(reader, BondDataType.BT_LIST);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.Timestamp = reader.ReadInt64();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_ConfigurationIds(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.Type = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.EventType = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.ResultCode = reader.ReadInt32();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.ResultDetail = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.ResultValue = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.InitiatingUser = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.InitiatingUserEndpoint = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_TargetUsers(reader, BondDataType.BT_LIST);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_Extension(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.SampleTimestamp = reader.ReadInt64();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.SampleRate = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_SamplingData(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.InitiatingUiVersion = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_PstnNumbers(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_ContextIds(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.InitiatingUserEndpointType = reader.ReadString();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_InitiatingUserComposite(reader, BondDataType.BT_LIST);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_TargetUsersComposite(reader, BondDataType.BT_LIST);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_PstnNumbersComposite(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				this.RecordType = (RecordType)reader.ReadInt32();
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_ExtensionInt64(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_ExtensionDouble(reader, BondDataType.BT_MAP);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_ConferenceComposite(reader, BondDataType.BT_LIST);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_ExceptionInfo(reader, BondDataType.BT_LIST);
			}

			if (!omitProperties || !reader.ReadFieldOmitted())
			{
				ReadField_impl_PIIExtensions(reader, BondDataType.BT_MAP);
			}

			reader.ReadStructEnd();
		}

		protected void Read(IProtocolReader reader, out bool isPartialStruct)
		{
			this.Reset();

			reader.ReadStructBegin(true);

			while (true)
			{

				BondDataType type = BondDataType.BT_STOP;
				ushort id = 65535;

				reader.ReadFieldBegin(out type, out id);

				if (type == BondDataType.BT_STOP || type == BondDataType.BT_STOP_BASE)
				{
					isPartialStruct = (BondDataType.BT_STOP_BASE == type);
					break;
				}

				switch (id)
				{
				case 1:
					{
						this.Id = ReadHelper.ReadString(reader, type);
					}
					break;
				case 2:
					{
						ReadField_impl_Context(reader, type);
					}
					break;
				case 3:
					{
						this.Timestamp = ReadHelper.ReadInt64(reader, type);
					}
					break;
				case 4:
					{
						ReadField_impl_ConfigurationIds(reader, type);
					}
					break;
				case 5:
					{
						this.Type = ReadHelper.ReadString(reader, type);
					}
					break;
				case 6:
					{
						this.EventType = ReadHelper.ReadString(reader, type);
					}
					break;
				case 7:
					{
						this.ResultCode = ReadHelper.ReadInt32(reader, type);
					}
					break;
				case 8:
					{
						this.ResultDetail = ReadHelper.ReadString(reader, type);
					}
					break;
				case 9:
					{
						this.ResultValue = ReadHelper.ReadString(reader, type);
					}
					break;
				case 10:
					{
						this.InitiatingUser = ReadHelper.ReadString(reader, type);
					}
					break;
				case 11:
					{
						this.InitiatingUserEndpoint = ReadHelper.ReadString(reader, type);
					}
					break;
				case 12:
					{
						ReadField_impl_TargetUsers(reader, type);
					}
					break;
				case 13:
					{
						ReadField_impl_Extension(reader, type);
					}
					break;
				case 14:
					{
						this.SampleTimestamp = ReadHelper.ReadInt64(reader, type);
					}
					break;
				case 15:
					{
						this.SampleRate = ReadHelper.ReadString(reader, type);
					}
					break;
				case 16:
					{
						ReadField_impl_SamplingData(reader, type);
					}
					break;
				case 17:
					{
						this.InitiatingUiVersion = ReadHelper.ReadString(reader, type);
					}
					break;
				case 18:
					{
						ReadField_impl_PstnNumbers(reader, type);
					}
					break;
				case 19:
					{
						ReadField_impl_ContextIds(reader, type);
					}
					break;
				case 20:
					{
						this.InitiatingUserEndpointType = ReadHelper.ReadString(reader, type);
					}
					break;
				case 21:
					{
						ReadField_impl_InitiatingUserComposite(reader, type);
					}
					break;
				case 22:
					{
						ReadField_impl_TargetUsersComposite(reader, type);
					}
					break;
				case 23:
					{
						ReadField_impl_PstnNumbersComposite(reader, type);
					}
					break;
				case 24:
					{
						this.RecordType = (RecordType)ReadHelper.ReadInt32(reader, type);
					}
					break;
				case 25:
					{
						ReadField_impl_ExtensionInt64(reader, type);
					}
					break;
				case 26:
					{
						ReadField_impl_ExtensionDouble(reader, type);
					}
					break;
				case 28:
					{
						ReadField_impl_ConferenceComposite(reader, type);
					}
					break;
				case 29:
					{
						ReadField_impl_ExceptionInfo(reader, type);
					}
					break;
				case 30:
					{
						ReadField_impl_PIIExtensions(reader, type);
					}
					break;
				default:
					reader.Skip(type);
					break;
				}

				reader.ReadFieldEnd();

			}

			reader.ReadStructEnd();
		}


		#region ReadField_impl_Context
		private void ReadField_impl_Context(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);

			BondDataType valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out valueType);

			if (this.m_Context.Capacity < count)
			{
				this.m_Context.Capacity = (int)count;
			}

			for (uint i = 0; i < count; i++)
			{
				string value = default(string);

				value = ReadHelper.ReadString(reader, valueType);

				this.m_Context.Add( value );
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_ConfigurationIds
		private void ReadField_impl_ConfigurationIds(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				string value = default(string);

				key = ReadHelper.ReadString(reader, keyType);
				value = ReadHelper.ReadString(reader, valueType);

				this.m_ConfigurationIds[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_TargetUsers
		private void ReadField_impl_TargetUsers(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);

			BondDataType valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out valueType);

			if (this.m_TargetUsers.Capacity < count)
			{
				this.m_TargetUsers.Capacity = (int)count;
			}

			for (uint i = 0; i < count; i++)
			{
				string value = default(string);

				value = ReadHelper.ReadString(reader, valueType);

				this.m_TargetUsers.Add( value );
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_Extension
		private void ReadField_impl_Extension(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				string value = default(string);

				key = ReadHelper.ReadString(reader, keyType);
				value = ReadHelper.ReadString(reader, valueType);

				this.m_Extension[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_SamplingData
		private void ReadField_impl_SamplingData(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);
			ReadHelper.ValidateType(valueType, BondDataType.BT_LIST);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				List<long> value = new List<long>();

				key = ReadHelper.ReadString(reader, keyType);
				{
					BondDataType elementType1;
					uint count1;

					reader.ReadContainerBegin(out count1, out elementType1);

					if (value.Capacity < count1)
					{
						value.Capacity = (int)count1;
					}

					for (uint j = 0; j < count1; j++)
					{
						long value1 = default(long);

						value1 = ReadHelper.ReadInt64(reader, elementType1);

						value.Add( value1 );
					}

					reader.ReadContainerEnd();

				}


				this.m_SamplingData[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_PstnNumbers
		private void ReadField_impl_PstnNumbers(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				string value = default(string);

				key = ReadHelper.ReadString(reader, keyType);
				value = ReadHelper.ReadString(reader, valueType);

				this.m_PstnNumbers[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_ContextIds
		private void ReadField_impl_ContextIds(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				string value = default(string);

				key = ReadHelper.ReadString(reader, keyType);
				value = ReadHelper.ReadString(reader, valueType);

				this.m_ContextIds[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_InitiatingUserComposite
		private void ReadField_impl_InitiatingUserComposite(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);

			BondDataType elementType;
			uint count = 0;
			
			reader.ReadContainerBegin(out count, out elementType);

			ReadHelper.ValidateType(elementType, BondDataType.BT_STRUCT);

			if (count == 1)
			{
				if (this.m_InitiatingUserComposite == null)
				{
					this.m_InitiatingUserComposite = new User();
				}
				ReadHelper.ReadStruct(reader, this.m_InitiatingUserComposite, elementType);
			}
			else if (count != 0)
			{
				throw new ProtocolException("Unexpected size for Nullable. Expecting size<=1, got size=" + count);
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_TargetUsersComposite
		private void ReadField_impl_TargetUsersComposite(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);

			BondDataType elementType;
			uint count;
			
			reader.ReadContainerBegin(out count, out elementType);

			ReadHelper.ValidateType(elementType, BondDataType.BT_STRUCT);

			if (this.m_TargetUsersComposite.Capacity < count)
			{
				this.m_TargetUsersComposite.Capacity = (int)count;
			}

			for (uint i = 0; i < count; i++)
			{
				User value = new User();

				ReadHelper.ReadStruct(reader, value, elementType);

				this.m_TargetUsersComposite.Add( value );
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_PstnNumbersComposite
		private void ReadField_impl_PstnNumbersComposite(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			ReadHelper.ValidateType(valueType, BondDataType.BT_STRUCT);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				Pstn value = new Pstn();

				key = ReadHelper.ReadString(reader, keyType);

				ReadHelper.ReadStruct(reader, value, valueType);

				this.m_PstnNumbersComposite[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_ExtensionInt64
		private void ReadField_impl_ExtensionInt64(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				long value = default(long);

				key = ReadHelper.ReadString(reader, keyType);
				value = ReadHelper.ReadInt64(reader, valueType);

				this.m_ExtensionInt64[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_ExtensionDouble
		private void ReadField_impl_ExtensionDouble(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				double value = default(double);

				key = ReadHelper.ReadString(reader, keyType);
				value = ReadHelper.ReadDouble(reader, valueType);

				this.m_ExtensionDouble[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_ConferenceComposite
		private void ReadField_impl_ConferenceComposite(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);

			BondDataType elementType;
			uint count = 0;
			
			reader.ReadContainerBegin(out count, out elementType);

			ReadHelper.ValidateType(elementType, BondDataType.BT_STRUCT);

			if (count == 1)
			{
				if (this.m_ConferenceComposite == null)
				{
					this.m_ConferenceComposite = new Conference();
				}
				ReadHelper.ReadStruct(reader, this.m_ConferenceComposite, elementType);
			}
			else if (count != 0)
			{
				throw new ProtocolException("Unexpected size for Nullable. Expecting size<=1, got size=" + count);
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_ExceptionInfo
		private void ReadField_impl_ExceptionInfo(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);

			BondDataType elementType;
			uint count = 0;
			
			reader.ReadContainerBegin(out count, out elementType);

			ReadHelper.ValidateType(elementType, BondDataType.BT_STRUCT);

			if (count == 1)
			{
				if (this.m_ExceptionInfo == null)
				{
					this.m_ExceptionInfo = new ExceptionInfo();
				}
				ReadHelper.ReadStruct(reader, this.m_ExceptionInfo, elementType);
			}
			else if (count != 0)
			{
				throw new ProtocolException("Unexpected size for Nullable. Expecting size<=1, got size=" + count);
			}

			reader.ReadContainerEnd();

		}
		#endregion




		#region ReadField_impl_PIIExtensions
		private void ReadField_impl_PIIExtensions(IProtocolReader reader, BondDataType typeInPayload)
		{
			ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);

			if (this.m_PIIExtensions == null)
			{
				this.m_PIIExtensions = new Dictionary<string, PII>();
			}

			BondDataType keyType, valueType;
			uint count;
			
			reader.ReadContainerBegin(out count, out keyType, out valueType);

			ReadHelper.ValidateType(valueType, BondDataType.BT_STRUCT);

			for (uint i = 0; i < count; i++)
			{
				string key = default(string);
				PII value = new PII();

				key = ReadHelper.ReadString(reader, keyType);

				ReadHelper.ReadStruct(reader, value, valueType);

				this.m_PIIExtensions[key] = value;
			}

			reader.ReadContainerEnd();

		}
		#endregion


		/// <summary>
		/// Serialize this object into the specified writer. 
		/// This will serialize this object using its 
		/// default run-time schema.
		/// </summary>
		public virtual void Marshal(IProtocolWriter writer)
		{
			Bond.Marshaler.Marshal(this , writer);
		}

		/// <summary>
		/// Serialize this object into the specified writer.
		/// </summary>
		public virtual void Write(IProtocolWriter writer)
		{
			this.Write(writer, true);
		}

		public void Write(IProtocolWriter writer, bool isTopLevel)
		{
			IProtocolWriter pass0;
			if (isTopLevel && null != (pass0 = writer.GetPass0Writer()))
			{
				this.WriteInternal(pass0, isTopLevel);
				this.WriteInternal(writer, isTopLevel);
				writer.EndDoublePass();
			}
			else
			{
				this.WriteInternal(writer, isTopLevel);
			}
		}

		/// <summary>
		/// Serialize this object into the specified writer. 
		/// </summary>
		public virtual void Write(IProtocolWriter writer, System.Type type)
		{
			if (type == typeof(Record))
			{
				this.Write(writer, true);
			}
		}

		private static class Schema
		{
			public static readonly Metadata meta;
			public static readonly Metadata Id_meta;
			public static readonly Metadata Context_meta;
			public static readonly Metadata Timestamp_meta;
			public static readonly Metadata ConfigurationIds_meta;
			public static readonly Metadata Type_meta;
			public static readonly Metadata EventType_meta;
			public static readonly Metadata ResultCode_meta;
			public static readonly Metadata ResultDetail_meta;
			public static readonly Metadata ResultValue_meta;
			public static readonly Metadata InitiatingUser_meta;
			public static readonly Metadata InitiatingUserEndpoint_meta;
			public static readonly Metadata TargetUsers_meta;
			public static readonly Metadata Extension_meta;
			public static readonly Metadata SampleTimestamp_meta;
			public static readonly Metadata SampleRate_meta;
			public static readonly Metadata SamplingData_meta;
			public static readonly Metadata InitiatingUiVersion_meta;
			public static readonly Metadata PstnNumbers_meta;
			public static readonly Metadata ContextIds_meta;
			public static readonly Metadata InitiatingUserEndpointType_meta;
			public static readonly Metadata InitiatingUserComposite_meta;
			public static readonly Metadata TargetUsersComposite_meta;
			public static readonly Metadata PstnNumbersComposite_meta;
			public static readonly Metadata RecordType_meta;
			public static readonly Metadata ExtensionInt64_meta;
			public static readonly Metadata ExtensionDouble_meta;
			public static readonly Metadata ConferenceComposite_meta;
			public static readonly Metadata ExceptionInfo_meta;
			public static readonly Metadata PIIExtensions_meta;
			static Schema()
			{
				meta = new Metadata();
				Id_meta = new Metadata();
				Context_meta = new Metadata();
				Timestamp_meta = new Metadata();
				ConfigurationIds_meta = new Metadata();
				Type_meta = new Metadata();
				EventType_meta = new Metadata();
				ResultCode_meta = new Metadata();
				ResultDetail_meta = new Metadata();
				ResultValue_meta = new Metadata();
				InitiatingUser_meta = new Metadata();
				InitiatingUserEndpoint_meta = new Metadata();
				TargetUsers_meta = new Metadata();
				Extension_meta = new Metadata();
				SampleTimestamp_meta = new Metadata();
				SampleRate_meta = new Metadata();
				SamplingData_meta = new Metadata();
				InitiatingUiVersion_meta = new Metadata();
				PstnNumbers_meta = new Metadata();
				ContextIds_meta = new Metadata();
				InitiatingUserEndpointType_meta = new Metadata();
				InitiatingUserComposite_meta = new Metadata();
				TargetUsersComposite_meta = new Metadata();
				PstnNumbersComposite_meta = new Metadata();
				RecordType_meta = new Metadata();
				ExtensionInt64_meta = new Metadata();
				ExtensionDouble_meta = new Metadata();
				ConferenceComposite_meta = new Metadata();
				ExceptionInfo_meta = new Metadata();
				PIIExtensions_meta = new Metadata();


				System.Text.StringBuilder sb;

				sb = new System.Text.StringBuilder();
				sb.Append("Record");
				meta.name = sb.ToString();
				meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;
				Id_meta.name = "Id";
				Id_meta.modifier = Modifier.Optional;

				Context_meta.name = "Context";
				Context_meta.modifier = Modifier.Optional;

				Timestamp_meta.name = "Timestamp";
				Timestamp_meta.modifier = Modifier.Optional;
				Timestamp_meta.default_value.int_value = 0;

				ConfigurationIds_meta.name = "ConfigurationIds";
				ConfigurationIds_meta.modifier = Modifier.Optional;

				Type_meta.name = "Type";
				Type_meta.modifier = Modifier.Optional;

				EventType_meta.name = "EventType";
				EventType_meta.modifier = Modifier.Optional;

				ResultCode_meta.name = "ResultCode";
				ResultCode_meta.modifier = Modifier.Optional;
				ResultCode_meta.default_value.int_value = 0;

				ResultDetail_meta.name = "ResultDetail";
				ResultDetail_meta.modifier = Modifier.Optional;

				ResultValue_meta.name = "ResultValue";
				ResultValue_meta.modifier = Modifier.Optional;

				InitiatingUser_meta.name = "InitiatingUser";
				InitiatingUser_meta.modifier = Modifier.Optional;

				InitiatingUserEndpoint_meta.name = "InitiatingUserEndpoint";
				InitiatingUserEndpoint_meta.modifier = Modifier.Optional;

				TargetUsers_meta.name = "TargetUsers";
				TargetUsers_meta.modifier = Modifier.Optional;

				Extension_meta.name = "Extension";
				Extension_meta.modifier = Modifier.Optional;

				SampleTimestamp_meta.name = "SampleTimestamp";
				SampleTimestamp_meta.modifier = Modifier.Optional;
				SampleTimestamp_meta.default_value.int_value = 0;

				SampleRate_meta.name = "SampleRate";
				SampleRate_meta.modifier = Modifier.Optional;

				SamplingData_meta.name = "SamplingData";
				SamplingData_meta.modifier = Modifier.Optional;

				InitiatingUiVersion_meta.name = "InitiatingUiVersion";
				InitiatingUiVersion_meta.modifier = Modifier.Optional;

				PstnNumbers_meta.name = "PstnNumbers";
				PstnNumbers_meta.modifier = Modifier.Optional;

				ContextIds_meta.name = "ContextIds";
				ContextIds_meta.modifier = Modifier.Optional;

				InitiatingUserEndpointType_meta.name = "InitiatingUserEndpointType";
				InitiatingUserEndpointType_meta.modifier = Modifier.Optional;

				InitiatingUserComposite_meta.name = "InitiatingUserComposite";
				InitiatingUserComposite_meta.modifier = Modifier.Optional;

				TargetUsersComposite_meta.name = "TargetUsersComposite";
				TargetUsersComposite_meta.modifier = Modifier.Optional;

				PstnNumbersComposite_meta.name = "PstnNumbersComposite";
				PstnNumbersComposite_meta.modifier = Modifier.Optional;

				RecordType_meta.name = "RecordType";
				RecordType_meta.modifier = Modifier.Optional;
				RecordType_meta.default_value.int_value = Convert.ToInt64(Microsoft.Applications.Telemetry.DataModels.RecordType.NotSet);

				ExtensionInt64_meta.name = "ExtensionInt64";
				ExtensionInt64_meta.modifier = Modifier.Optional;

				ExtensionDouble_meta.name = "ExtensionDouble";
				ExtensionDouble_meta.modifier = Modifier.Optional;

				ConferenceComposite_meta.name = "ConferenceComposite";
				ConferenceComposite_meta.modifier = Modifier.Optional;

				ExceptionInfo_meta.name = "ExceptionInfo";
				ExceptionInfo_meta.modifier = Modifier.Optional;

				PIIExtensions_meta.name = "PIIExtensions";
				PIIExtensions_meta.modifier = Modifier.Optional;
			}
		}

		private static class __internal
		{
			#region Name field strings
			public const string s_Id = "Id";

			public const string s_Context = "Context";

			public const string s_Timestamp = "Timestamp";

			public const string s_ConfigurationIds = "ConfigurationIds";

			public const string s_Type = "Type";

			public const string s_EventType = "EventType";

			public const string s_ResultCode = "ResultCode";

			public const string s_ResultDetail = "ResultDetail";

			public const string s_ResultValue = "ResultValue";

			public const string s_InitiatingUser = "InitiatingUser";

			public const string s_InitiatingUserEndpoint = "InitiatingUserEndpoint";

			public const string s_TargetUsers = "TargetUsers";

			public const string s_Extension = "Extension";

			public const string s_SampleTimestamp = "SampleTimestamp";

			public const string s_SampleRate = "SampleRate";

			public const string s_SamplingData = "SamplingData";

			public const string s_InitiatingUiVersion = "InitiatingUiVersion";

			public const string s_PstnNumbers = "PstnNumbers";

			public const string s_ContextIds = "ContextIds";

			public const string s_InitiatingUserEndpointType = "InitiatingUserEndpointType";

			public const string s_InitiatingUserComposite = "InitiatingUserComposite";

			public const string s_TargetUsersComposite = "TargetUsersComposite";

			public const string s_PstnNumbersComposite = "PstnNumbersComposite";

			public const string s_RecordType = "RecordType";

			public const string s_ExtensionInt64 = "ExtensionInt64";

			public const string s_ExtensionDouble = "ExtensionDouble";

			public const string s_ConferenceComposite = "ConferenceComposite";

			public const string s_ExceptionInfo = "ExceptionInfo";

			public const string s_PIIExtensions = "PIIExtensions";

			public static readonly string sc_structName = Schema.meta.name;
			public static readonly string sc_structQualifiedName = Schema.meta.qualified_name;
			#endregion
		}

		private static class __ordinals
		{
			public const int Id = 1;

			public const int Context = 2;

			public const int Timestamp = 3;

			public const int ConfigurationIds = 4;

			public const int Type = 5;

			public const int EventType = 6;

			public const int ResultCode = 7;

			public const int ResultDetail = 8;

			public const int ResultValue = 9;

			public const int InitiatingUser = 10;

			public const int InitiatingUserEndpoint = 11;

			public const int TargetUsers = 12;

			public const int Extension = 13;

			public const int SampleTimestamp = 14;

			public const int SampleRate = 15;

			public const int SamplingData = 16;

			public const int InitiatingUiVersion = 17;

			public const int PstnNumbers = 18;

			public const int ContextIds = 19;

			public const int InitiatingUserEndpointType = 20;

			public const int InitiatingUserComposite = 21;

			public const int TargetUsersComposite = 22;

			public const int PstnNumbersComposite = 23;

			public const int RecordType = 24;

			public const int ExtensionInt64 = 25;

			public const int ExtensionDouble = 26;

			public const int ConferenceComposite = 28;

			public const int ExceptionInfo = 29;

			public const int PIIExtensions = 30;

		}

		private string m_Id;

		private List<string> m_Context;

		private long m_Timestamp;

		private Dictionary<string, string> m_ConfigurationIds;

		private string m_Type;

		private string m_EventType;

		private int m_ResultCode;

		private string m_ResultDetail;

		private string m_ResultValue;

		private string m_InitiatingUser;

		private string m_InitiatingUserEndpoint;

		private List<string> m_TargetUsers;

		private Dictionary<string, string> m_Extension;

		private long m_SampleTimestamp;

		private string m_SampleRate;

		private Dictionary<string, List<long>> m_SamplingData;

		private string m_InitiatingUiVersion;

		private Dictionary<string, string> m_PstnNumbers;

		private Dictionary<string, string> m_ContextIds;

		private string m_InitiatingUserEndpointType;

		private User m_InitiatingUserComposite;

		private List<User> m_TargetUsersComposite;

		private Dictionary<string, Pstn> m_PstnNumbersComposite;

		private RecordType m_RecordType;

		private Dictionary<string, long> m_ExtensionInt64;

		private Dictionary<string, double> m_ExtensionDouble;

		private Conference m_ConferenceComposite;

		private ExceptionInfo m_ExceptionInfo;

		private Dictionary<string, PII> m_PIIExtensions;

		protected void WriteInternal(IProtocolWriter writer, bool isTopLevel)
		{
			bool omitProperties = (false == writer.MayOmitFields);

			writer.WriteStructBegin(Schema.meta, (false == isTopLevel), true);
			#region Id
			if (omitProperties || null != this.m_Id)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 1, Schema.Id_meta);
	
				writer.WriteString(this.m_Id);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 1, Schema.Id_meta);
			}
			#endregion

			#region Context
			uint p2 = (uint)this.m_Context.Count;
	
			if (omitProperties || 0 != p2)
			{
				writer.WriteFieldBegin(BondDataType.BT_LIST, 2, Schema.Context_meta);

				writer.WriteContainerBegin(p2, BondDataType.BT_STRING);
				for (int i = 0; i < p2; i++)
				{
					writer.WriteString(this.m_Context[i]);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_LIST, 2, Schema.Context_meta);
			}
			#endregion

			#region Timestamp
			if ((omitProperties || false == Schema.Timestamp_meta.default_value.Equals(this.m_Timestamp)))
			{
				writer.WriteFieldBegin(BondDataType.BT_INT64, 3, Schema.Timestamp_meta);
	
				writer.WriteInt64(this.m_Timestamp);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_INT64, 3, Schema.Timestamp_meta);
			}
			#endregion

			#region ConfigurationIds
			uint p4 = (uint)this.m_ConfigurationIds.Count;

			if (omitProperties || 0 != p4)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 4, Schema.ConfigurationIds_meta);

				writer.WriteContainerBegin(p4, BondDataType.BT_STRING, BondDataType.BT_STRING);
				foreach (KeyValuePair<string, string> element in this.m_ConfigurationIds)
				{
					writer.WriteString(element.Key);
					writer.WriteString(element.Value);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 4, Schema.ConfigurationIds_meta);
			}
			#endregion

			#region Type
			if (omitProperties || null != this.m_Type)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 5, Schema.Type_meta);
	
				writer.WriteString(this.m_Type);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 5, Schema.Type_meta);
			}
			#endregion

			#region EventType
			if (omitProperties || null != this.m_EventType)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 6, Schema.EventType_meta);
	
				writer.WriteString(this.m_EventType);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 6, Schema.EventType_meta);
			}
			#endregion

			#region ResultCode
			if ((omitProperties || false == Schema.ResultCode_meta.default_value.Equals(this.m_ResultCode)))
			{
				writer.WriteFieldBegin(BondDataType.BT_INT32, 7, Schema.ResultCode_meta);
	
				writer.WriteInt32(this.m_ResultCode);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_INT32, 7, Schema.ResultCode_meta);
			}
			#endregion

			#region ResultDetail
			if (omitProperties || null != this.m_ResultDetail)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 8, Schema.ResultDetail_meta);
	
				writer.WriteString(this.m_ResultDetail);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 8, Schema.ResultDetail_meta);
			}
			#endregion

			#region ResultValue
			if (omitProperties || null != this.m_ResultValue)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 9, Schema.ResultValue_meta);
	
				writer.WriteString(this.m_ResultValue);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 9, Schema.ResultValue_meta);
			}
			#endregion

			#region InitiatingUser
			if (omitProperties || null != this.m_InitiatingUser)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 10, Schema.InitiatingUser_meta);
	
				writer.WriteString(this.m_InitiatingUser);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 10, Schema.InitiatingUser_meta);
			}
			#endregion

			#region InitiatingUserEndpoint
			if (omitProperties || null != this.m_InitiatingUserEndpoint)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 11, Schema.InitiatingUserEndpoint_meta);
	
				writer.WriteString(this.m_InitiatingUserEndpoint);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 11, Schema.InitiatingUserEndpoint_meta);
			}
			#endregion

			#region TargetUsers
			uint p12 = (uint)this.m_TargetUsers.Count;
	
			if (omitProperties || 0 != p12)
			{
				writer.WriteFieldBegin(BondDataType.BT_LIST, 12, Schema.TargetUsers_meta);

				writer.WriteContainerBegin(p12, BondDataType.BT_STRING);
				for (int i = 0; i < p12; i++)
				{
					writer.WriteString(this.m_TargetUsers[i]);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_LIST, 12, Schema.TargetUsers_meta);
			}
			#endregion

			#region Extension
			uint p13 = (uint)this.m_Extension.Count;

			if (omitProperties || 0 != p13)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 13, Schema.Extension_meta);

				writer.WriteContainerBegin(p13, BondDataType.BT_STRING, BondDataType.BT_STRING);
				foreach (KeyValuePair<string, string> element in this.m_Extension)
				{
					writer.WriteString(element.Key);
					writer.WriteString(element.Value);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 13, Schema.Extension_meta);
			}
			#endregion

			#region SampleTimestamp
			if ((omitProperties || false == Schema.SampleTimestamp_meta.default_value.Equals(this.m_SampleTimestamp)))
			{
				writer.WriteFieldBegin(BondDataType.BT_INT64, 14, Schema.SampleTimestamp_meta);
	
				writer.WriteInt64(this.m_SampleTimestamp);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_INT64, 14, Schema.SampleTimestamp_meta);
			}
			#endregion

			#region SampleRate
			if (omitProperties || null != this.m_SampleRate)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 15, Schema.SampleRate_meta);
	
				writer.WriteString(this.m_SampleRate);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 15, Schema.SampleRate_meta);
			}
			#endregion

			#region SamplingData
			uint p16 = (uint)this.m_SamplingData.Count;

			if (omitProperties || 0 != p16)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 16, Schema.SamplingData_meta);

				writer.WriteContainerBegin(p16, BondDataType.BT_STRING, BondDataType.BT_LIST);
				foreach (KeyValuePair<string, List<long>> element in this.m_SamplingData)
				{
					writer.WriteString(element.Key);
					{
						uint p1 = (uint)(element.Value != null ? element.Value.Count : 0);
						writer.WriteContainerBegin(p1, BondDataType.BT_INT64);

						for (int i = 0; i < p1; i++)
						{
							writer.WriteInt64(element.Value[i]);
						}
						writer.WriteContainerEnd();
					}
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 16, Schema.SamplingData_meta);
			}
			#endregion

			#region InitiatingUiVersion
			if (omitProperties || null != this.m_InitiatingUiVersion)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 17, Schema.InitiatingUiVersion_meta);
	
				writer.WriteString(this.m_InitiatingUiVersion);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 17, Schema.InitiatingUiVersion_meta);
			}
			#endregion

			#region PstnNumbers
			uint p18 = (uint)this.m_PstnNumbers.Count;

			if (omitProperties || 0 != p18)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 18, Schema.PstnNumbers_meta);

				writer.WriteContainerBegin(p18, BondDataType.BT_STRING, BondDataType.BT_STRING);
				foreach (KeyValuePair<string, string> element in this.m_PstnNumbers)
				{
					writer.WriteString(element.Key);
					writer.WriteString(element.Value);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 18, Schema.PstnNumbers_meta);
			}
			#endregion

			#region ContextIds
			uint p19 = (uint)this.m_ContextIds.Count;

			if (omitProperties || 0 != p19)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 19, Schema.ContextIds_meta);

				writer.WriteContainerBegin(p19, BondDataType.BT_STRING, BondDataType.BT_STRING);
				foreach (KeyValuePair<string, string> element in this.m_ContextIds)
				{
					writer.WriteString(element.Key);
					writer.WriteString(element.Value);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 19, Schema.ContextIds_meta);
			}
			#endregion

			#region InitiatingUserEndpointType
			if (omitProperties || null != this.m_InitiatingUserEndpointType)
			{
				writer.WriteFieldBegin(BondDataType.BT_STRING, 20, Schema.InitiatingUserEndpointType_meta);
	
				writer.WriteString(this.m_InitiatingUserEndpointType);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_STRING, 20, Schema.InitiatingUserEndpointType_meta);
			}
			#endregion

			#region InitiatingUserComposite
			int p21count;
			if (null == this.m_InitiatingUserComposite)  
			{ 
				p21count = 0; 
			} 
			else 
			{ 
				p21count = 1; 
			}
			uint p21 = (uint)p21count;
			if (omitProperties || 0 != p21)
			{
				writer.WriteFieldBegin(BondDataType.BT_LIST, 21, Schema.InitiatingUserComposite_meta);
				writer.WriteContainerBegin(p21, BondDataType.BT_STRUCT);
				if (0 != p21)
				{
					this.m_InitiatingUserComposite.Write(writer);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_LIST, 21, Schema.InitiatingUserComposite_meta);
			}
			#endregion

			#region TargetUsersComposite
			uint p22 = (uint)this.m_TargetUsersComposite.Count;

			if (omitProperties || 0 != p22)
			{
				writer.WriteFieldBegin(BondDataType.BT_LIST, 22, Schema.TargetUsersComposite_meta);

				writer.WriteContainerBegin(p22, BondDataType.BT_STRUCT);
				for (int i = 0; i < p22; i++)
				{
					this.m_TargetUsersComposite[i].Write(writer);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_LIST, 22, Schema.TargetUsersComposite_meta);
			}
			#endregion

			#region PstnNumbersComposite
			uint p23 = (uint)this.m_PstnNumbersComposite.Count;

			if (omitProperties || 0 != p23)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 23, Schema.PstnNumbersComposite_meta);

				writer.WriteContainerBegin(p23, BondDataType.BT_STRING, BondDataType.BT_STRUCT);
				foreach (KeyValuePair<string, Pstn> element in this.m_PstnNumbersComposite)
				{
					writer.WriteString(element.Key);
					element.Value.Write(writer);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 23, Schema.PstnNumbersComposite_meta);
			}
			#endregion

			#region RecordType
			if ((omitProperties || false == Schema.RecordType_meta.default_value.Equals(Convert.ToInt32(this.m_RecordType))))
			{
				writer.WriteFieldBegin(BondDataType.BT_INT32, 24, Schema.RecordType_meta);
	
				writer.WriteInt32((int)this.m_RecordType);
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_INT32, 24, Schema.RecordType_meta);
			}
			#endregion

			#region ExtensionInt64
			uint p25 = (uint)this.m_ExtensionInt64.Count;

			if (omitProperties || 0 != p25)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 25, Schema.ExtensionInt64_meta);

				writer.WriteContainerBegin(p25, BondDataType.BT_STRING, BondDataType.BT_INT64);
				foreach (KeyValuePair<string, long> element in this.m_ExtensionInt64)
				{
					writer.WriteString(element.Key);
					writer.WriteInt64(element.Value);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 25, Schema.ExtensionInt64_meta);
			}
			#endregion

			#region ExtensionDouble
			uint p26 = (uint)this.m_ExtensionDouble.Count;

			if (omitProperties || 0 != p26)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 26, Schema.ExtensionDouble_meta);

				writer.WriteContainerBegin(p26, BondDataType.BT_STRING, BondDataType.BT_DOUBLE);
				foreach (KeyValuePair<string, double> element in this.m_ExtensionDouble)
				{
					writer.WriteString(element.Key);
					writer.WriteDouble(element.Value);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 26, Schema.ExtensionDouble_meta);
			}
			#endregion

			#region ConferenceComposite
			int p28count;
			if (null == this.m_ConferenceComposite)  
			{ 
				p28count = 0; 
			} 
			else 
			{ 
				p28count = 1; 
			}
			uint p28 = (uint)p28count;
			if (omitProperties || 0 != p28)
			{
				writer.WriteFieldBegin(BondDataType.BT_LIST, 28, Schema.ConferenceComposite_meta);
				writer.WriteContainerBegin(p28, BondDataType.BT_STRUCT);
				if (0 != p28)
				{
					this.m_ConferenceComposite.Write(writer);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_LIST, 28, Schema.ConferenceComposite_meta);
			}
			#endregion

			#region ExceptionInfo
			int p29count;
			if (null == this.m_ExceptionInfo)  
			{ 
				p29count = 0; 
			} 
			else 
			{ 
				p29count = 1; 
			}
			uint p29 = (uint)p29count;
			if (omitProperties || 0 != p29)
			{
				writer.WriteFieldBegin(BondDataType.BT_LIST, 29, Schema.ExceptionInfo_meta);
				writer.WriteContainerBegin(p29, BondDataType.BT_STRUCT);
				if (0 != p29)
				{
					this.m_ExceptionInfo.Write(writer);
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_LIST, 29, Schema.ExceptionInfo_meta);
			}
			#endregion

			#region PIIExtensions
			uint p30 = (uint)(this.m_PIIExtensions != null ? this.m_PIIExtensions.Count: 0);
			if (omitProperties || null != this.m_PIIExtensions)
			{
				writer.WriteFieldBegin(BondDataType.BT_MAP, 30, Schema.PIIExtensions_meta);

				writer.WriteContainerBegin(p30, BondDataType.BT_STRING, BondDataType.BT_STRUCT);
				if (null != this.m_PIIExtensions)
				{
					foreach (KeyValuePair<string, PII> element in this.m_PIIExtensions)
					{
						writer.WriteString(element.Key);
						element.Value.Write(writer);
					}
				}
				writer.WriteContainerEnd();
				writer.WriteFieldEnd();
			}
			else
			{
				writer.WriteFieldOmitted(BondDataType.BT_MAP, 30, Schema.PIIExtensions_meta);
			}
			#endregion

			writer.WriteStructEnd((false == isTopLevel));
		}

		/// <summary>
		/// Returns schema of this type.
		/// </summary>
		public virtual Bond.IBondSerializable GetSchema()
		{
			return GetRuntimeSchema();
		}

		// Schema field
		private static volatile SchemaDef __schema;

		/// <summary>
		/// Get schema for the Record type.
		/// </summary>
		public static SchemaDef GetRuntimeSchema()
		{
			if (null == __schema)
			{
				SchemaDef schema = new SchemaDef();
				schema.root = GetTypeDef(schema);
				__schema = schema;
			}

		    return __schema;
		}

		/// <summary>
		/// Get runtime TypeDef for the Record type.
		/// </summary>
		public static TypeDef GetTypeDef(SchemaDef schema)
		{
			return new TypeDef() { id = BondDataType.BT_STRUCT, struct_def = GetStructDef(schema) };
		}

		/// <summary>
		/// Get runtime StructDef for the Record type.
		/// </summary>
		protected static ushort GetStructDef(SchemaDef schema)
		{
			ushort index = 0;

			for (; index < schema.structs.Count; ++index)
			{
				if (schema.structs[index].metadata.qualified_name == __internal.sc_structQualifiedName)
				{
					return index;
				}
			}


			// Create a placeholder struct def (so that we can provide correct val for index in cyclic scenario)
			StructDef structDef = new StructDef();
			structDef.metadata.name = __internal.sc_structName;
			structDef.metadata.qualified_name = __internal.sc_structQualifiedName;
			schema.structs.Add(structDef);

			FieldDef field = new FieldDef();
			field.id = 1;
			field.metadata.name = "Id";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 2;
			field.metadata.name = "Context";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_LIST;
			field.type.element = new TypeDef();
			field.type.element.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 3;
			field.metadata.name = "Timestamp";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.metadata.default_value.int_value = 0;
			field.type.id = BondDataType.BT_INT64;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 4;
			field.metadata.name = "ConfigurationIds";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 5;
			field.metadata.name = "Type";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 6;
			field.metadata.name = "EventType";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 7;
			field.metadata.name = "ResultCode";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.metadata.default_value.int_value = 0;
			field.type.id = BondDataType.BT_INT32;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 8;
			field.metadata.name = "ResultDetail";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 9;
			field.metadata.name = "ResultValue";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 10;
			field.metadata.name = "InitiatingUser";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 11;
			field.metadata.name = "InitiatingUserEndpoint";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 12;
			field.metadata.name = "TargetUsers";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_LIST;
			field.type.element = new TypeDef();
			field.type.element.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 13;
			field.metadata.name = "Extension";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 14;
			field.metadata.name = "SampleTimestamp";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.metadata.default_value.int_value = 0;
			field.type.id = BondDataType.BT_INT64;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 15;
			field.metadata.name = "SampleRate";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 16;
			field.metadata.name = "SamplingData";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element.id = BondDataType.BT_LIST;
			field.type.element.element = new TypeDef();
			field.type.element.element.id = BondDataType.BT_INT64;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 17;
			field.metadata.name = "InitiatingUiVersion";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 18;
			field.metadata.name = "PstnNumbers";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 19;
			field.metadata.name = "ContextIds";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 20;
			field.metadata.name = "InitiatingUserEndpointType";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_STRING;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 21;
			field.metadata.name = "InitiatingUserComposite";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_LIST;
			field.type.element = new TypeDef();
			field.type.element = User.GetTypeDef(schema);
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 22;
			field.metadata.name = "TargetUsersComposite";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_LIST;
			field.type.element = new TypeDef();
			field.type.element = User.GetTypeDef(schema);
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 23;
			field.metadata.name = "PstnNumbersComposite";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element = Pstn.GetTypeDef(schema);
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 24;
			field.metadata.name = "RecordType";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.metadata.default_value.int_value = Convert.ToInt64(Microsoft.Applications.Telemetry.DataModels.RecordType.NotSet);
			field.type.id = BondDataType.BT_INT32;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 25;
			field.metadata.name = "ExtensionInt64";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element.id = BondDataType.BT_INT64;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 26;
			field.metadata.name = "ExtensionDouble";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element.id = BondDataType.BT_DOUBLE;
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 28;
			field.metadata.name = "ConferenceComposite";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_LIST;
			field.type.element = new TypeDef();
			field.type.element = Conference.GetTypeDef(schema);
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 29;
			field.metadata.name = "ExceptionInfo";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = false;
			field.type.id = BondDataType.BT_LIST;
			field.type.element = new TypeDef();
			field.type.element = Microsoft.Applications.Telemetry.DataModels.ExceptionInfo.GetTypeDef(schema);
			structDef.fields.Add(field);

			field = new FieldDef();
			field.id = 30;
			field.metadata.name = "PIIExtensions";
			field.metadata.modifier = Modifier.Optional;
			field.metadata.default_value.nothing = true;
			field.type.id = BondDataType.BT_MAP;
			field.type.key = new TypeDef();
			field.type.element = new TypeDef();
			field.type.key.id = BondDataType.BT_STRING;
			field.type.element = PII.GetTypeDef(schema);
			structDef.fields.Add(field);

			return index;
		}

		public virtual bool MemberwiseCompare(object obj)
		{
			if (obj == null) { return false; }
			Record that = obj as Record;
			if (that == null) { return false; }
			return this.MemberwiseCompare(that);
		}

		public bool MemberwiseCompare(Record other)
		{
			if (false == this.MemberwiseCompareQuick(other)) { return false; }
			return this.MemberwiseCompareDeep(other);
		}

		protected bool MemberwiseCompareQuick(Record that)
		{
			bool result = true;
			result = result && (null == this.Id) == (null == that.Id);
			result = result && (null == this.Id || this.Id.Length == that.Id.Length);
			result = result && (null == this.Context) == (null == that.Context);
			result = result && (null == this.Context || this.Context.Count == that.Context.Count);
			result = result && (this.Timestamp == that.Timestamp);
			result = result && (null == this.ConfigurationIds) == (null == that.ConfigurationIds);
			result = result && (null == this.ConfigurationIds || this.ConfigurationIds.Count == that.ConfigurationIds.Count);
			result = result && (null == this.Type) == (null == that.Type);
			result = result && (null == this.Type || this.Type.Length == that.Type.Length);
			result = result && (null == this.EventType) == (null == that.EventType);
			result = result && (null == this.EventType || this.EventType.Length == that.EventType.Length);
			result = result && (this.ResultCode == that.ResultCode);
			result = result && (null == this.ResultDetail) == (null == that.ResultDetail);
			result = result && (null == this.ResultDetail || this.ResultDetail.Length == that.ResultDetail.Length);
			result = result && (null == this.ResultValue) == (null == that.ResultValue);
			result = result && (null == this.ResultValue || this.ResultValue.Length == that.ResultValue.Length);
			result = result && (null == this.InitiatingUser) == (null == that.InitiatingUser);
			result = result && (null == this.InitiatingUser || this.InitiatingUser.Length == that.InitiatingUser.Length);
			result = result && (null == this.InitiatingUserEndpoint) == (null == that.InitiatingUserEndpoint);
			result = result && (null == this.InitiatingUserEndpoint || this.InitiatingUserEndpoint.Length == that.InitiatingUserEndpoint.Length);
			result = result && (null == this.TargetUsers) == (null == that.TargetUsers);
			result = result && (null == this.TargetUsers || this.TargetUsers.Count == that.TargetUsers.Count);
			result = result && (null == this.Extension) == (null == that.Extension);
			result = result && (null == this.Extension || this.Extension.Count == that.Extension.Count);
			result = result && (this.SampleTimestamp == that.SampleTimestamp);
			result = result && (null == this.SampleRate) == (null == that.SampleRate);
			result = result && (null == this.SampleRate || this.SampleRate.Length == that.SampleRate.Length);
			result = result && (null == this.SamplingData) == (null == that.SamplingData);
			result = result && (null == this.SamplingData || this.SamplingData.Count == that.SamplingData.Count);
			result = result && (null == this.InitiatingUiVersion) == (null == that.InitiatingUiVersion);
			result = result && (null == this.InitiatingUiVersion || this.InitiatingUiVersion.Length == that.InitiatingUiVersion.Length);
			result = result && (null == this.PstnNumbers) == (null == that.PstnNumbers);
			result = result && (null == this.PstnNumbers || this.PstnNumbers.Count == that.PstnNumbers.Count);
			result = result && (null == this.ContextIds) == (null == that.ContextIds);
			result = result && (null == this.ContextIds || this.ContextIds.Count == that.ContextIds.Count);
			result = result && (null == this.InitiatingUserEndpointType) == (null == that.InitiatingUserEndpointType);
			result = result && (null == this.InitiatingUserEndpointType || this.InitiatingUserEndpointType.Length == that.InitiatingUserEndpointType.Length);
			result = result && (null == this.InitiatingUserComposite) == (null == that.InitiatingUserComposite);
			result = result && (null == this.TargetUsersComposite) == (null == that.TargetUsersComposite);
			result = result && (null == this.TargetUsersComposite || this.TargetUsersComposite.Count == that.TargetUsersComposite.Count);
			result = result && (null == this.PstnNumbersComposite) == (null == that.PstnNumbersComposite);
			result = result && (null == this.PstnNumbersComposite || this.PstnNumbersComposite.Count == that.PstnNumbersComposite.Count);
			result = result && (this.RecordType == that.RecordType);
			result = result && (null == this.ExtensionInt64) == (null == that.ExtensionInt64);
			result = result && (null == this.ExtensionInt64 || this.ExtensionInt64.Count == that.ExtensionInt64.Count);
			result = result && (null == this.ExtensionDouble) == (null == that.ExtensionDouble);
			result = result && (null == this.ExtensionDouble || this.ExtensionDouble.Count == that.ExtensionDouble.Count);
			result = result && (null == this.ConferenceComposite) == (null == that.ConferenceComposite);
			result = result && (null == this.ExceptionInfo) == (null == that.ExceptionInfo);
			result = result && (null == this.PIIExtensions) == (null == that.PIIExtensions);
			result = result && (null == this.PIIExtensions || this.PIIExtensions.Count == that.PIIExtensions.Count);
			return result;
		}

		protected bool MemberwiseCompareDeep(Record that)
		{
			bool result = true;
			result = result && (null == this.Id || this.Id == that.Id);
			if (result && null != this.Context && 0 != this.Context.Count)
			{
				List<string>.Enumerator thisEnum = this.Context.GetEnumerator();
				List<string>.Enumerator thatEnum = that.Context.GetEnumerator();
				while (thisEnum.MoveNext() && thatEnum.MoveNext())
				{
					result = result && (null == thisEnum.Current) == (null == thatEnum.Current);
					result = result && (null == thisEnum.Current || thisEnum.Current.Length == thatEnum.Current.Length);
					result = result && (null == thisEnum.Current || thisEnum.Current == thatEnum.Current);
					if (false == result) { break; }
				}
			}
			if (result && null != this.ConfigurationIds && 0 != this.ConfigurationIds.Count)
			{
				foreach (KeyValuePair<string, string> element in this.ConfigurationIds)
				{
					string that_element = default(string);
					result = result && that.ConfigurationIds.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (null == that_element) == (null == element.Value);
						result = result && (null == that_element || that_element.Length == element.Value.Length);
						result = result && (null == that_element || that_element == element.Value);
					}
					if (false == result) { break; }
				}
			}
			result = result && (null == this.Type || this.Type == that.Type);
			result = result && (null == this.EventType || this.EventType == that.EventType);
			result = result && (null == this.ResultDetail || this.ResultDetail == that.ResultDetail);
			result = result && (null == this.ResultValue || this.ResultValue == that.ResultValue);
			result = result && (null == this.InitiatingUser || this.InitiatingUser == that.InitiatingUser);
			result = result && (null == this.InitiatingUserEndpoint || this.InitiatingUserEndpoint == that.InitiatingUserEndpoint);
			if (result && null != this.TargetUsers && 0 != this.TargetUsers.Count)
			{
				List<string>.Enumerator thisEnum = this.TargetUsers.GetEnumerator();
				List<string>.Enumerator thatEnum = that.TargetUsers.GetEnumerator();
				while (thisEnum.MoveNext() && thatEnum.MoveNext())
				{
					result = result && (null == thisEnum.Current) == (null == thatEnum.Current);
					result = result && (null == thisEnum.Current || thisEnum.Current.Length == thatEnum.Current.Length);
					result = result && (null == thisEnum.Current || thisEnum.Current == thatEnum.Current);
					if (false == result) { break; }
				}
			}
			if (result && null != this.Extension && 0 != this.Extension.Count)
			{
				foreach (KeyValuePair<string, string> element in this.Extension)
				{
					string that_element = default(string);
					result = result && that.Extension.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (null == that_element) == (null == element.Value);
						result = result && (null == that_element || that_element.Length == element.Value.Length);
						result = result && (null == that_element || that_element == element.Value);
					}
					if (false == result) { break; }
				}
			}
			result = result && (null == this.SampleRate || this.SampleRate == that.SampleRate);
			if (result && null != this.SamplingData && 0 != this.SamplingData.Count)
			{
				foreach (KeyValuePair<string, List<long>> element in this.SamplingData)
				{
					List<long> that_element = default(List<long>);
					result = result && that.SamplingData.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (null == that_element) == (null == element.Value);
						result = result && (null == that_element || that_element.Count == element.Value.Count);
						if (result && null != that_element && 0 != that_element.Count)
						{
							List<long>.Enumerator thatEnum = that_element.GetEnumerator();
							List<long>.Enumerator thisEnum = element.Value.GetEnumerator();
							while (thisEnum.MoveNext() && thatEnum.MoveNext())
							{
								result = result && thisEnum.Current == thatEnum.Current;
								if (false == result) { break; }
							}
						}
					}
					if (false == result) { break; }
				}
			}
			result = result && (null == this.InitiatingUiVersion || this.InitiatingUiVersion == that.InitiatingUiVersion);
			if (result && null != this.PstnNumbers && 0 != this.PstnNumbers.Count)
			{
				foreach (KeyValuePair<string, string> element in this.PstnNumbers)
				{
					string that_element = default(string);
					result = result && that.PstnNumbers.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (null == that_element) == (null == element.Value);
						result = result && (null == that_element || that_element.Length == element.Value.Length);
						result = result && (null == that_element || that_element == element.Value);
					}
					if (false == result) { break; }
				}
			}
			if (result && null != this.ContextIds && 0 != this.ContextIds.Count)
			{
				foreach (KeyValuePair<string, string> element in this.ContextIds)
				{
					string that_element = default(string);
					result = result && that.ContextIds.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (null == that_element) == (null == element.Value);
						result = result && (null == that_element || that_element.Length == element.Value.Length);
						result = result && (null == that_element || that_element == element.Value);
					}
					if (false == result) { break; }
				}
			}
			result = result && (null == this.InitiatingUserEndpointType || this.InitiatingUserEndpointType == that.InitiatingUserEndpointType);
			if (result && null != this.InitiatingUserComposite)
			{
				result = result && (null == this.InitiatingUserComposite) == (null == that.InitiatingUserComposite);
				result = result && (null == this.InitiatingUserComposite || this.InitiatingUserComposite.MemberwiseCompare(that.InitiatingUserComposite));
			}
			if (result && null != this.TargetUsersComposite && 0 != this.TargetUsersComposite.Count)
			{
				List<User>.Enumerator thisEnum = this.TargetUsersComposite.GetEnumerator();
				List<User>.Enumerator thatEnum = that.TargetUsersComposite.GetEnumerator();
				while (thisEnum.MoveNext() && thatEnum.MoveNext())
				{
					result = result && (null == thisEnum.Current) == (null == thatEnum.Current);
					result = result && (null == thisEnum.Current || thisEnum.Current.MemberwiseCompare(thatEnum.Current));
					if (false == result) { break; }
				}
			}
			if (result && null != this.PstnNumbersComposite && 0 != this.PstnNumbersComposite.Count)
			{
				foreach (KeyValuePair<string, Pstn> element in this.PstnNumbersComposite)
				{
					Pstn that_element = default(Pstn);
					result = result && that.PstnNumbersComposite.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (null == that_element) == (null == element.Value);
						result = result && (null == that_element || that_element.MemberwiseCompare(element.Value));
					}
					if (false == result) { break; }
				}
			}
			if (result && null != this.ExtensionInt64 && 0 != this.ExtensionInt64.Count)
			{
				foreach (KeyValuePair<string, long> element in this.ExtensionInt64)
				{
					long that_element = default(long);
					result = result && that.ExtensionInt64.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (that_element == element.Value);
					}
					if (false == result) { break; }
				}
			}
			if (result && null != this.ExtensionDouble && 0 != this.ExtensionDouble.Count)
			{
				foreach (KeyValuePair<string, double> element in this.ExtensionDouble)
				{
					double that_element = default(double);
					result = result && that.ExtensionDouble.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && ((Double.IsNaN(that_element) && Double.IsNaN(element.Value)) || that_element == element.Value);
					}
					if (false == result) { break; }
				}
			}
			if (result && null != this.ConferenceComposite)
			{
				result = result && (null == this.ConferenceComposite) == (null == that.ConferenceComposite);
				result = result && (null == this.ConferenceComposite || this.ConferenceComposite.MemberwiseCompare(that.ConferenceComposite));
			}
			if (result && null != this.ExceptionInfo)
			{
				result = result && (null == this.ExceptionInfo) == (null == that.ExceptionInfo);
				result = result && (null == this.ExceptionInfo || this.ExceptionInfo.MemberwiseCompare(that.ExceptionInfo));
			}
			if (result && null != this.PIIExtensions && 0 != this.PIIExtensions.Count)
			{
				foreach (KeyValuePair<string, PII> element in this.PIIExtensions)
				{
					PII that_element = default(PII);
					result = result && that.PIIExtensions.TryGetValue(element.Key, out that_element);
					if (result)
					{
						result = result && (null == that_element) == (null == element.Value);
						result = result && (null == that_element || that_element.MemberwiseCompare(element.Value));
					}
					if (false == result) { break; }
				}
			}
			return result;
		}

		public override string ToString()
		{
			return ToString(false, '\n');
		}

		public string ToString(bool valuesOnly, char separator)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (false == valuesOnly)
			{
				sb.AppendFormat("{0}{1}{2}{1}", base.ToString(), separator, __internal.sc_structName);
			}
			string fmt = valuesOnly ? "{1}{2}" : "{0} = {1}{2}";
			sb.AppendFormat(fmt, "Id", this.Id, separator);
			sb.AppendFormat(fmt, "Context", DumpList<string>(this.Context), separator);
			sb.AppendFormat(fmt, "Timestamp", this.Timestamp, separator);
			sb.AppendFormat(fmt, "ConfigurationIds", this.ConfigurationIds, separator);
			sb.AppendFormat(fmt, "Type", this.Type, separator);
			sb.AppendFormat(fmt, "EventType", this.EventType, separator);
			sb.AppendFormat(fmt, "ResultCode", this.ResultCode, separator);
			sb.AppendFormat(fmt, "ResultDetail", this.ResultDetail, separator);
			sb.AppendFormat(fmt, "ResultValue", this.ResultValue, separator);
			sb.AppendFormat(fmt, "InitiatingUser", this.InitiatingUser, separator);
			sb.AppendFormat(fmt, "InitiatingUserEndpoint", this.InitiatingUserEndpoint, separator);
			sb.AppendFormat(fmt, "TargetUsers", DumpList<string>(this.TargetUsers), separator);
			sb.AppendFormat(fmt, "Extension", this.Extension, separator);
			sb.AppendFormat(fmt, "SampleTimestamp", this.SampleTimestamp, separator);
			sb.AppendFormat(fmt, "SampleRate", this.SampleRate, separator);
			sb.AppendFormat(fmt, "SamplingData", this.SamplingData, separator);
			sb.AppendFormat(fmt, "InitiatingUiVersion", this.InitiatingUiVersion, separator);
			sb.AppendFormat(fmt, "PstnNumbers", this.PstnNumbers, separator);
			sb.AppendFormat(fmt, "ContextIds", this.ContextIds, separator);
			sb.AppendFormat(fmt, "InitiatingUserEndpointType", this.InitiatingUserEndpointType, separator);
			sb.AppendFormat(fmt, "InitiatingUserComposite", this.InitiatingUserComposite, separator);
			sb.AppendFormat(fmt, "TargetUsersComposite", DumpList<User>(this.TargetUsersComposite), separator);
			sb.AppendFormat(fmt, "PstnNumbersComposite", this.PstnNumbersComposite, separator);
			sb.AppendFormat(fmt, "RecordType", this.RecordType, separator);
			sb.AppendFormat(fmt, "ExtensionInt64", this.ExtensionInt64, separator);
			sb.AppendFormat(fmt, "ExtensionDouble", this.ExtensionDouble, separator);
			sb.AppendFormat(fmt, "ConferenceComposite", this.ConferenceComposite, separator);
			sb.AppendFormat(fmt, "ExceptionInfo", this.ExceptionInfo, separator);
			sb.AppendFormat(fmt, "PIIExtensions", this.PIIExtensions, separator);
			return sb.ToString();
		}

		string DumpList<T_DumpList_Type>(IEnumerable<T_DumpList_Type> list)
		{
			if (null == list)
			{
				return "-";
			}

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			bool first = true;

			foreach (T_DumpList_Type item in list)
			{
				if (!first)
				{
					sb.Append(';');
				}

				sb.Append(item.ToString());
				first = false;
			}

			return sb.ToString();
		}
	}
}

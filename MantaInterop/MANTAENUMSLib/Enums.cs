using System.Linq;
using System.Runtime.InteropServices;

namespace MANTAENUMSLib
{
    /// <summary>
    /// Represents the type of a given observation
    /// </summary>
    public enum READINGTYPE
    {
        /// <summary>
        /// Represents an Endpoint observation
        /// </summary> 
        READINGTYPE_ENDPOINT = 0,

        /// <summary>
        /// Represents a Kinetic observation
        /// </summary> 
        READINGTYPE_KINETICS,

        /// <summary>
        /// Represents a Scan observation
        /// </summary> 
        READINGTYPE_SCAN,

        /// <summary>
        /// Represents a Spectrum observation
        /// </summary> 
        READINGTYPE_SPECTRUM,

        /// <summary>
        /// Represents an Image observation
        /// </summary> 
        READINGTYPE_IMAGE
    };

    /// <summary>
    /// Represents the read status of a counter
    /// </summary>
    public enum READSTATUS
    {
        /// <summary>
        /// Represents a counter that was not yet read
        /// </summary>
        READSTATUS_PENDING = 0,

        /// <summary>
        /// Represents an expected reading of a counter
        /// </summary>
        READSTATUS_OK,

        /// <summary>
        /// Represents a higher than expected reading of a counter
        /// </summary>
        READSTATUS_OVERFLOW,

        /// <summary>
        /// Represents a lower than expected reading of a counter
        /// </summary>
        READSTATUS_UNDERFLOW,

        /// <summary>
        /// Represents a counter not read
        /// </summary>
        READSTATUS_NOTREAD,

        /// <summary>
        /// Represents a counter's reading error
        /// </summary>
        READSTATUS_READERROR
    };

    /// <summary>
    /// Represents the user flagged status of a counter
    /// </summary>
    public enum USERSTATUS
    {
        /// <summary>
        /// Counter that carries no user flag; zero must stay in step with the COM type library,
        /// which defines these values.
        /// </summary>
        USERSTATUS_NOTFLAGGED = 0,

        /// <summary>
        /// Counter the user has highlighted, the next value, 1.
        /// </summary>
        USERSTATUS_HIGHLIGHTED,

        /// <summary>
        /// Counter the user has flagged, 2.
        /// </summary>
        USERSTATUS_USERFLAGGED,

        /// <summary>
        /// Represents a counter that was flagged by the user as deleted
        /// </summary>
        USERSTATUS_DELETED,

        /// <summary>
        /// Counter the user has removed, 4; values are implicit, so inserting a member above would
        /// shift it away from the COM numbering.
        /// </summary>
        USERSTATUS_REMOVED
    };

    /// <summary>
    /// Represents the automatic flagging status of a counter
    /// </summary>
    public enum AUTOFLAGSTATUS
    {
        /// <summary>
        /// Represents counter that was automatically flagged
        /// </summary> 
        AUTOFLAGSTATUS_YES = 0,

        /// <summary>
        /// Represents counter that was not automatically flagged
        /// </summary> 
        AUTOFLAGSTATUS_NO,

        /// <summary>
        /// Represents counter that automatic flagging has not been evaluated
        /// </summary> 
        AUTOFLAGSTATUS_NOTSPECIFIED
    };

    /// <summary>
    /// Error messages from calculations
    /// </summary>
    public enum CALCULATEDSTATUS
    {
        /// <summary>
        /// Calculation not attempted
        /// </summary>
        CALCULATEDSTATUS_NOTYET = 0,

        /// <summary>
        /// Using this value indicates success.
        /// </summary>
        CALCULATEDSTATUS_OK,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_NORESULT,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_CANNOT,

        /// <summary>
        ///  Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_ERROR,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_POLATION_XGTRANGE,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_POLATION_XLTRANGE,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_POLATION_CANNOTFINDX,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_POLATION_YGTRANGE,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_POLATION_YLTRANGE,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_POLATION_MULTIXWITHINRANGE,

        /// <summary>
        /// Calculation could not be completed.
        /// </summary>
        CALCULATEDSTATUS_POLATION_INANDEXFAIL,
    };
}

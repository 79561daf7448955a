/*
 * Numbers message kinds in ranges: 0 to 10 general, 100 to 104 async calls, 200 to 202 AI, 300 to
 * 302 database, 500s table copy and 520s whole copy.
 */
namespace Kamolika.Python.IO
{
    public enum MessageEventType
    {
        Unknown,//0
        On,//1
        Off ,//2
        Display ,//3
        Log ,//4
        Failure, //5
        Error ,//6
        Warning ,//7
        Information ,//8
        Debug, //9
        Trace,
        //Async events
        ExecutingCall = 100, 
        ReadyForAsyncCall,
        CallEnded, //->102
        CallSuccess, //->103
        CallFailure, //->104

        //DB Events
        DDL_UPDATED = 300,
        /// <summary>
        /// These follow DDL_UPDATED as 301 and 302.
        /// </summary>
        DDL_FAILED,
        DDL_EXECUTED,

        //AI Events
        AI_STARTED=200,
        AI_FAILED=201,
        AI_DONE=202,

        //Data Copy Events
        TABLE_COPY_START=500,
        TABLE_COPY_FAILED=501,
        /// <summary>
        /// This is 503, so 502 is skipped.
        /// </summary>
        TABLE_COPY_DONE=503,
        
        ALL_COPY_START=520,
        ALL_COPY_DONE=521


    }


}

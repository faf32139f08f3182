// Stand-in for QuickBooks and its QBFC13Lib SDK, a host program that can't run here: a company
// file is a plain text file with one account's full name a line. Only the members Program.cs calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace QBFC13Lib
{
    public enum ENOpenMode { omSingleUser }

    public interface IBSTRList { }
    public interface IQBStringType { string GetValue(); }
    public interface IAccountRet { IQBStringType FullName { get; } }
    public interface IAccountRetList { int Count { get; } IAccountRet GetAt(int index); }
    public interface IResponse { string StatusMessage { get; } object Detail { get; } }
    public interface IResponseList { int Count { get; } IResponse GetAt(int index); }
    public interface IMsgSetResponse { IResponseList ResponseList { get; } }
    public interface IORAccountListQuery { IBSTRList FullNameList { get; } }
    public interface IAccountQuery { IORAccountListQuery ORAccountListQuery { get; } }
    public interface IMsgSetRequest { IAccountQuery AppendAccountQueryRq(); }

    public class QBSessionManager
    {
        string[] accounts;

        public void OpenConnection(string appID, string appName) { }

        // Null asks for the company file open in QuickBooks, here the one QB_COMPANY_FILE names;
        // it throws, as QuickBooks does, when there is none or it can't be read.
        public void BeginSession(string qbFile, ENOpenMode openMode)
        {
            accounts = File.ReadAllLines(qbFile ?? Environment.GetEnvironmentVariable("QB_COMPANY_FILE"));
        }

        public IMsgSetRequest CreateMsgSetRequest(string country, short majorVersion, short minorVersion)
        {
            return new MsgSetRequest();
        }

        // One response for each account query, listing every account in the company file.
        public IMsgSetResponse DoRequests(IMsgSetRequest request)
        {
            var detail = new AccountRetList();
            foreach (string name in accounts)
            {
                detail.Add(new AccountRet { Name = name });
            }
            var responses = new MsgSetResponse();
            for (int i = 0; i < ((MsgSetRequest)request).AccountQueries; i++)
            {
                responses.Add(new Response { StatusMessage = "Status OK", Detail = detail });
            }
            return responses;
        }

        public void EndSession() { }

        public void CloseConnection() { }
    }

    class MsgSetRequest : IMsgSetRequest, IAccountQuery, IORAccountListQuery, IBSTRList
    {
        public int AccountQueries;
        public IAccountQuery AppendAccountQueryRq() { AccountQueries++; return this; }
        public IORAccountListQuery ORAccountListQuery => this;
        public IBSTRList FullNameList => this;
    }

    class QBList<T> : List<T>
    {
        public T GetAt(int index) => this[index];
    }

    class MsgSetResponse : QBList<IResponse>, IResponseList, IMsgSetResponse
    {
        public IResponseList ResponseList => this;
    }

    class AccountRetList : QBList<IAccountRet>, IAccountRetList { }

    class Response : IResponse
    {
        public string StatusMessage { get; set; }
        public object Detail { get; set; }
    }

    class AccountRet : IAccountRet, IQBStringType
    {
        public string Name;
        public IQBStringType FullName => this;
        public string GetValue() => Name;
    }
}

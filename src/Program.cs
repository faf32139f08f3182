/*
 * Connects to QuickBooks through the QBFC session manager, runs one account query and writes the
 * number of accounts returned, followed by each account's full name, to a text file. The arguments
 * are a type string passed to the request set, the output path and an optional company file path.
 * Each checked failure shows a message box and exits with the argument count as the exit code. The
 * connection is opened before the session begins, and the session ends before the connection
 * closes.
 */
using System;
using QBFC13Lib;

namespace QbookCOA
{
    class Program
    {
        static void Main(string[] args)
        {
            // With fewer than two arguments the program exits with code 0 or 1, the argument
            // count.
            if (args.Length < 2)
            {
                System.Windows.Forms.MessageBox.Show("ERROR: Invalid number of parameters. x86 vs.", "Something went wrong.");
                Environment.Exit(args.Length);
            }

            string qbType = args[0];
            string outputFile = args[1];
            string qbFile = null;

            QBSessionManager sessionManager = new QBSessionManager();

            sessionManager.OpenConnection("1234", "Bookstore Manager Software");

            try
            {
                // A third argument names the company file; otherwise null selects the file
                // currently open in QuickBooks.
                ENOpenMode mode = ENOpenMode.omSingleUser;
                if (args.Length == 3)
                {
                    qbFile = args[2];
                    sessionManager.BeginSession(qbFile, mode);
                }
                else
                {
                    sessionManager.BeginSession(null, mode);
                }
            }
            catch (System.Exception)
            {
                System.Windows.Forms.MessageBox.Show("ERROR: QuickBooks is not open.", "Something went wrong.");
                // The connection is already open when BeginSession fails, so it is closed before
                // exiting.
                sessionManager.CloseConnection();
                Environment.Exit(args.Length);
            }
            
            // The request uses message set version 2.0, and the query carries no filters because
            // FullNameList is never filled.
            IMsgSetRequest requestSet = sessionManager.CreateMsgSetRequest(qbType, 2, 0);
            IAccountQuery accountQueryRq = requestSet.AppendAccountQueryRq();
            IORAccountListQuery oRAccountListQuery = accountQueryRq.ORAccountListQuery;
            IBSTRList FullNameList = oRAccountListQuery.FullNameList;
            
            IMsgSetResponse responseSet = sessionManager.DoRequests(requestSet);
            IResponseList responseList = responseSet.ResponseList;

            int responseCount = responseList.Count;
            if (responseCount < 1)
            {
                System.Windows.Forms.MessageBox.Show("No accounts on file.", "Something went wrong.");
                Environment.Exit(args.Length);
            }

            IResponse response = responseList.GetAt(0);
            string statusMessage = response.StatusMessage;

            // Any status other than exactly "Status OK" is shown and ends the program.
            if (statusMessage != "Status OK")
            {
                System.Windows.Forms.MessageBox.Show(statusMessage, "Something went wrong.");

                Environment.Exit(args.Length);
            }

            IAccountRetList accountRetList = response.Detail as IAccountRetList;

            int accountCount = accountRetList.Count;

            if (accountCount < 1)
            {
                System.Windows.Forms.MessageBox.Show("No accounts on file.", "Something went wrong.");
                Environment.Exit(args.Length);
            }

            // This creates or overwrites the file with the count line, and each name is then
            // appended on its own line, so 3 accounts give four lines.
            System.IO.File.WriteAllText(outputFile, "Number of Accounts: " + accountCount);
            System.IO.File.AppendAllText(outputFile, " " + Environment.NewLine);

            for (int i = 0; i < accountCount; i++)
            {
                string fullName = accountRetList.GetAt(i).FullName.GetValue();
                System.IO.File.AppendAllText(outputFile, fullName + Environment.NewLine);
            }
           
            sessionManager.EndSession();
            sessionManager.CloseConnection();
        }
    }
}

using Newtonsoft.Json;
using PmePaieApiClient.COMModels;
using Sage.HR;
using Sage.HR.ComModels;
using Sage.HR.Models.Erm.Com;
using Sage.HR.Models.PayrollDomainServices.Com;
using System;
using System.IO;

namespace ComClient
{
    /// <summary>
    /// SageHR jobs: "ComClient SageHR JOB values...", against the local environment (README).
    /// </summary>
    public static class SageHRClient
    {
        // Kept referenced for the whole run: its finalizer would end the process.
        private static readonly SageHR hr = new SageHR();

        private static T Load<T>(string file) where T : new()
        {
            var value = new T();
            JsonConvert.PopulateObject(File.ReadAllText(file), value);
            return value;
        }

        private static int Print(object result, string lastErrorMessage, int lastHttpErrorCode)
        {
            Console.WriteLine(result is string || result is bool ? result.ToString() : JsonConvert.SerializeObject(result, Formatting.Indented));
            Console.WriteLine($"LastErrorMessage: {lastErrorMessage}");
            Console.WriteLine($"LastHttpErrorCode: {lastHttpErrorCode}");
            return result == null || false.Equals(result) ? 1 : 0;
        }

        public static int Run(string job, string[] values)
        {
            // Client and server share this process: at its end, the server's finalizer must not
            // replace the job's exit code with its own Environment.Exit(0).
            GC.SuppressFinalize(hr);
            ISageHRManager manager = hr.CreateManager(EnEnvironement.Dev, "local-token");
            manager.TenantId = "demo-tenant";
            var erm = manager.ErmHelper;
            var payroll = manager.PayrollServicesHelper;
            switch (job.ToLowerInvariant())
            {
                case "employee-create":
                    return Print(erm.CreateEmployee(Load<PostEmployee>(values[0])), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-update":
                    return Print(erm.UpdateEmployee(values[0], Load<PostEmployee>(values[1])), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-hire":
                    return Print(erm.HireEmployee(values[0], Load<PostEmployee>(values[1])), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-address":
                    var address = new PostEmployeeAddress { AddressLine1 = values[1], AddressLine2 = values[2], City = values[3], PostCode = values[4], CountryCode = values[5] };
                    return Print(erm.CreateEmployeeAddress(values[0], address), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-email":
                    return Print(erm.CreateEmployeeEmailAddress(values[0], new PostEmployeeEmailAddress { EmailAddress = values[1] }), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employees":
                    return Print(erm.GetEmployees(), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "payslip-create":
                    return Print(payroll.CreatePayslip(values[0], Load<Payslip>(values[1]), values[2]), payroll.LastErrorMessage, payroll.LastHttpErrorCode);
                case "payslip-update":
                    return Print(payroll.UpdatePayslip(values[0], values[1], Load<Payslip>(values[2]), values[3]), payroll.LastErrorMessage, payroll.LastHttpErrorCode);
                case "payslip-delete":
                    return Print(payroll.DeletePayslip(values[0], values[1]), payroll.LastErrorMessage, payroll.LastHttpErrorCode);
            }
            Console.WriteLine("SageHR jobs: employee-create, employee-update, employee-hire, employee-address, employee-email, employees, payslip-create, payslip-update, payslip-delete (see README)");
            return 1;
        }
    }
}

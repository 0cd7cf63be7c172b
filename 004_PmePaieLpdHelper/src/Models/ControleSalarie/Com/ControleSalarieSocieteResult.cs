/*
 * COM-facing result of an employee check, shaped as companies that hold employees that hold
 * anomalies. Each class starts with an empty list, so counts are zero before data is added. The
 * Get methods on ControleSalarieSocieteResult let a client walk the tree by integer positions:
 * GetNbCompanies first, then GetNbEmployees for each company, then GetNbAnomalies for each
 * employee, reading values at each level.
 */
using PmePaieLpdHelper.ComModels.ControleSalarie;
using PmePaieLpdHelper.Models.ControleSalarie;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.Models.ControleSalarie.Com
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ControleSalarieSocieteResult : IControleSalarieSocieteResponse
    {
        public String request_id { get; set; }

        public String statut { get; set; }

        /// <summary>
        /// Settable, so a caller may replace the list; setting it to null makes every Get method
        /// here throw NullReferenceException.
        /// </summary>
        public List<ControleSalarieCompaniesResult> companies { get; set; }

 


        public ControleSalarieSocieteResult()
        {
            companies = new List<ControleSalarieCompaniesResult>();
        }

        public int GetNbCompanies()
        {
            return companies.Count;
        }

        /// <summary>
        /// Indexes are zero-based List positions, and one outside 0 to count-1 makes the List
        /// indexer throw ArgumentOutOfRangeException. Example: with two companies, the second
        /// having 3 employees, GetNbEmployees(1) returns 3 and GetNbEmployees(2) throws.
        /// </summary>
        public int GetNbEmployees(int iCompanie)
        {
            return companies[iCompanie].employees.Count;
        }

        public String GetSiretCompanie(int iCompanie)
        {
            return companies[iCompanie].siret;
        }

        public String GetSuccessCompanie(int iCompanie)
        {
            return companies[iCompanie].success;
        }

        public String GetErrorCompanie(int iCompanie)
        {
            return companies[iCompanie].error;
        }


        public int GetNbAnomalies(int iCompanie, int iemployee)
        {
            return companies[iCompanie].employees[iemployee].anomalies.Count;
        }
        public String GetMatriculeSalarieEnAnomalie(int iCompanie, int iemployee)
        {
            return companies[iCompanie].employees[iemployee].identifier;
        }

        /// <summary>
        /// Only champInvalideDetail is reachable here; an anomaly's nomChamp, champManquant,
        /// champInvalide and doublon have no getter on this class.
        /// </summary>
        public String GetAnomalieSalarieEnAnomalie(int iCompanie, int iemployee, int ianomalie)
        {
            return companies[iCompanie].employees[iemployee].anomalies[ianomalie].champInvalideDetail;
        }

    }

    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ControleSalarieCompaniesResult : IControleSalarieCompaniesResponse
    {
        public String siret { get; set; }

        public String success { get; set; }

        public String code { get; set; }

        public String error { get; set; }

        public List<ControleSalarieemployeesResult> employees { get; set; }

       public ControleSalarieCompaniesResult()
        {
            this.employees = new List<ControleSalarieemployeesResult>();
        }

        /// <summary>
        /// Same count as the parent's GetNbEmployees(i) for this company.
        /// </summary>
        public int GetNbEmployees()
        {
            return employees.Count;
        }
    }

    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ControleSalarieemployeesResult : IControleSalarieEmployeesResponse
    {
        public String identifier { get; set; }

        public List<ControleSalarieAnomalieResult> anomalies { get; set; }

        public ControleSalarieemployeesResult()
        {
            anomalies = new List<ControleSalarieAnomalieResult>();
        }

        /// <summary>
        /// Same count as GetNbAnomalies(i, j) on the parent result for this employee.
        /// </summary>
        public int GetNbAnomalies()
        {
            return anomalies.Count;
        }


    }

    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ControleSalarieAnomalieResult : IControleSalarieAnomalieResponse
    {
        public String nomChamp { get; set; }

        public String champManquant { get; set; }

        public String champInvalide { get; set; }

        public String champInvalideDetail { get; set; }

        public String doublon { get; set; }
    }
}

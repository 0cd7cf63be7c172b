/*
 * Translates employee data between the caller-side IPostEmployee and IGetEmployee shapes and the
 * request and response bodies of the employee API. The outgoing mappers copy scalar fields and
 * turn date strings into nullable DateTime with DateTime.TryParse. They build nested person,
 * external, address and email bodies only when the source object exists. One fixed address-type
 * id, one locale id and one email-type id are shared by the create, update and read paths, which
 * lets ToGetEmployee recognise the address and email the other methods write, so changing one
 * literal means changing every place it appears.
 */
using Sage.HR.ComModels.Erm;
using Sage.HR.Models.Erm.Api;
using Sage.HR.Models.Erm.Com;
using System;
using System.Collections.Generic;

namespace Sage.HR.Core.Extensions
{
    public static class ExtensionIEmployee
    {
        /// <summary>
        /// Builds the body for creating an employee. Every date string goes through
        /// DateTime.TryParse with the current culture, so a null or unparsable value becomes null
        /// instead of throwing. SubType is always the same fixed id. IsActive, InactiveDate,
        /// addresses and emails are not sent here; addresses and emails have their own create
        /// bodies further down.
        /// </summary>
        public static EmployeeRequestCreateBody ToEmployeeCreateBody(this IPostEmployee employee)
        {
            // Person and External become null when the input lacks them, so a missing sub-object
            // never throws. Person.DateOfBirth is copied without parsing, unlike the top-level
            // date strings.
            return new EmployeeRequestCreateBody
            {
                Name = employee.Name,
                EmployeeCode = employee.EmployeeCode,
                WorkStartDate = DateTime.TryParse(employee.WorkStartDate, out var dtWorkStart) ? dtWorkStart : (DateTime?)null,
                WorkEndDate = DateTime.TryParse(employee.WorkEndDate, out var dtWorkEnd) ? dtWorkEnd : (DateTime?)null,
                TerminationReason = employee.TerminationReason,
                TerminationCode = employee.TerminationCode,
                Position = employee.Position,
                PayrollRecordComplete = employee.PayrollRecordComplete,
                LastPayRun = DateTime.TryParse(employee.LastPayRun, out var dtLastPayRun) ? dtLastPayRun : (DateTime?)null,
                LocaleCode = employee.LocaleCode,
                SubType = new EmployeeSubTypeRequestBody()
                {
                    Id = "e09ab723-0ffc-a307-6695-98dd23c694cc"
                },
                Person = employee.Person == null ? null : new EmployeePersonRequestBody()
                {
                    Title = employee.Person.Title,
                    FirstNames = employee.Person.FirstNames,
                    LastNames = employee.Person.LastNames,
                    DateOfBirth = employee.Person.DateOfBirth
                },
                External = employee.External == null ? null : new EmployeeExternalRequestBody()
                {
                    Id = employee.External.Id,
                    Source = employee.External.Source
                }
            };
        }

        /// <summary>
        /// Builds the full update body. It adds IsActive and InactiveDate, parsed like the other
        /// dates, to the create fields and leaves SubType out. An address or email is attached only
        /// when the input carries one with a non-empty Id, that is, when it refers to an existing
        /// record. Otherwise Addresses or EmailAddresses stays null.
        /// </summary>
        public static EmployeeRequestUpdateBody ToEmployeeUpdateBody(this IPostEmployee employee)
        {
            return new EmployeeRequestUpdateBody
            {
                Name = employee.Name,
                EmployeeCode = employee.EmployeeCode,
                WorkStartDate = DateTime.TryParse(employee.WorkStartDate, out var dtWorkStart) ? dtWorkStart : (DateTime?)null,
                WorkEndDate = DateTime.TryParse(employee.WorkEndDate, out var dtWorkEnd) ? dtWorkEnd : (DateTime?)null,
                TerminationReason = employee.TerminationReason,
                TerminationCode = employee.TerminationCode,
                Position = employee.Position,
                PayrollRecordComplete = employee.PayrollRecordComplete,
                LastPayRun = DateTime.TryParse(employee.LastPayRun, out var dtLastPayRun) ? dtLastPayRun : (DateTime?)null,
                LocaleCode = employee.LocaleCode,
                IsActive = employee.IsActive,
                InactiveDate = DateTime.TryParse(employee.InactiveDate, out var dtInactive) ? dtInactive : (DateTime?)null,
                Person = employee.Person == null ? null : new EmployeePersonRequestBody()
                {
                    Title = employee.Person.Title,
                    FirstNames = employee.Person.FirstNames,
                    LastNames = employee.Person.LastNames,
                    DateOfBirth = employee.Person.DateOfBirth
                },
                External = employee.External == null ? null : new EmployeeExternalRequestBody()
                {
                    Id = employee.External.Id,
                    Source = employee.External.Source
                },
                Addresses = employee.Address == null || string.IsNullOrEmpty(employee.Address.Id) ?
                    null :
                    new List<EmployeeAddressUpdate>()
                    {
                        new EmployeeAddressUpdate()
                        {
                            // The address is resent with the same fixed address-type id, locale
                            // id, name "Domicile" and blank Province and Suburb that
                            // ToEmployeeAddressCreateBody uses, so ToGetEmployee still finds it by
                            // that type id. Guid.Parse on Address.Id throws FormatException when
                            // the Id is non-empty but not a GUID.
                            AddressTypes = new List<EmployeeAddressTypeRequestBody>() {
                                new EmployeeAddressTypeRequestBody
                                {
                                    Id = "bdb20625-53dd-82d6-aed1-8c89c8f25877"
                                }
                            },
                            Id = Guid.Parse(employee.Address.Id),
                            AddressLine1 = employee.Address.AddressLine1,
                            AddressLine2 = employee.Address.AddressLine2,
                            Province = "",
                            City = employee.Address.City,
                            Suburb = "",
                            PostCode = employee.Address.PostCode,
                            CountryCode = employee.Address.CountryCode,
                            Name = "Domicile",
                            Locale = new EmployeeAddressLocaleRequestBody()
                            {
                                Id = "d8333731-a4d4-9653-f330-edcafd428bcc"
                            }
                        }
                    },
                EmailAddresses = employee.EmailAddress == null || string.IsNullOrEmpty(employee.EmailAddress.Id) ?
                    null :
                    new List<EmployeeEmailUpdate>()
                    {
                        new EmployeeEmailUpdate()
                        {
                            // The same Guid.Parse rule applies to the email Id. The email is
                            // always marked as main and given the fixed email-type id that
                            // ToGetEmployee maps to ProEmail.
                            Id = Guid.Parse(employee.EmailAddress.Id),
                            EmailAddress = employee.EmailAddress.EmailAddress,
                            IsMainEmail = true,
                            EmailType = new EmployeeEmailAddressTypeRequestBody()
                            {
                                Id = "1316c18b-a865-fd91-c16e-aab0e7c9fd87"
                            }
                        }
                    }
            };
        }

        /// <summary>
        /// Builds the body that adds a new address. It has no Id, and it fixes the address type,
        /// locale, the name "Domicile" and blank Province and Suburb. Only the street lines, city,
        /// post code and country code come from the input. It uses AddressType and Locale classes
        /// rather than the update-body types, but the ids must stay equal to those in
        /// ToEmployeeUpdateBody.
        /// </summary>
        public static EmployeeAddressCreateBody ToEmployeeAddressCreateBody(this IPostEmployeeAddress employeeAddress)
        {
            return new EmployeeAddressCreateBody()
            {
                AddressTypes = new List<AddressType>() { new AddressType { Id = "bdb20625-53dd-82d6-aed1-8c89c8f25877" } },
                AddressLine1 = employeeAddress.AddressLine1,
                AddressLine2 = employeeAddress.AddressLine2,
                Province = "",
                City = employeeAddress.City,
                Suburb = "",
                PostCode = employeeAddress.PostCode,
                CountryCode = employeeAddress.CountryCode,
                Name = "Domicile",
                Locale = new Locale()
                {
                    Id = "d8333731-a4d4-9653-f330-edcafd428bcc"
                }
            };
        }

        /// <summary>
        /// Builds the body that adds an email, always flagged as main and given the same fixed
        /// email-type id used by the update body.
        /// </summary>
        public static EmployeeEmailAddressCreateBody ToEmployeeEmailAddressCreateBody(this IPostEmployeeEmailAddress employeeEmailAddress)
        {
            return new EmployeeEmailAddressCreateBody()
            {
                EmailAddress = employeeEmailAddress.EmailAddress,
                IsMainEmail = true,
                EmailType = new Emailtype()
                {
                    Id = "1316c18b-a865-fd91-c16e-aab0e7c9fd87"
                }
            };

        }

        /// <summary>
        /// Reads an API employee back into IGetEmployee. Scalars are copied directly, but
        /// PayrollRecordComplete, LastPayRun and LocaleCode are not carried back. Each collection
        /// is scanned only when non-null. At most one address is kept, and at most one email and
        /// one phone per recognised kind.
        /// </summary>
        public static IGetEmployee ToGetEmployee(this EmployeeResponse employeeResponse)
        {
            var employee = new GetEmployee
            {
                Id = employeeResponse.Id,
                Name = employeeResponse.Name,
                EmployeeCode = employeeResponse.EmployeeCode,
                WorkStartDate = employeeResponse.WorkStartDate,
                WorkEndDate = employeeResponse.WorkEndDate,
                TerminationReason = employeeResponse.TerminationReason,
                TerminationCode = employeeResponse.TerminationCode,
                Position = employeeResponse.Position,
                IsActive = employeeResponse.IsActive,
                InactiveDate = employeeResponse.InactiveDate,
            };
            //Person
            if (employeeResponse.Person != null)
            {
                employee.Person = new GetEmployeePerson()
                {
                    DateOfBirth = employeeResponse.Person.DateOfBirth,
                    FirstNames = employeeResponse.Person.FirstNames,
                    LastNames = employeeResponse.Person.LastNames,
                    Title = employeeResponse.Person.Title,
                };

                // MaritalStatus is flattened to its Name and stays unset when the response has
                // none.
                if (employeeResponse.Person.MaritalStatus != null)
                {
                    employee.Person.MaritalStatus = employeeResponse.Person.MaritalStatus.Name;
                }
            }
            //Address
            if (employeeResponse.Addresses != null)
            {
                // Each address's AddressTypes list is enumerated without a null check, so every
                // returned address must carry one.
                foreach (var address in employeeResponse.Addresses)
                {
                    foreach (var addressType in address.AddressTypes)
                    {
                        // The Address == null test makes the first address with the fixed type
                        // win. Later matches, and addresses of any other type, are ignored.
                        if (addressType.Id == "bdb20625-53dd-82d6-aed1-8c89c8f25877" && employee.Address == null)
                        {
                            employee.Address = new GetEmployeeAddress()
                            {
                                Id = address.Id,
                                AddressLine1 = address.AddressLine1,
                                AddressLine2 = address.AddressLine2,
                                City = address.City,
                                CountryCode = address.CountryCode,
                                PostCode = address.PostCode,
                            };
                        }
                    }
                }
            }
            //Phone
            if (employeeResponse.PhoneNumbers != null)
            {
                // Phones are sorted by type id into three slots. A later phone of the same type
                // overwrites an earlier one, and phones of other types are dropped.
                // PhoneNumberType is read without a check, so it must be non-null on every entry.
                foreach (var phoneNumber in employeeResponse.PhoneNumbers)
                {
                    var getPhoneNumber = new GetEmployeePhoneNumber()
                    {
                        Id = phoneNumber.Id,
                        Number = phoneNumber.Number
                    };
                    if (phoneNumber.PhoneNumberType.Id == "81ac0619-ec17-4aa2-be52-e9ed41215850")
                    {
                        employee.ProPhoneNumber = getPhoneNumber;
                    }
                    else if (phoneNumber.PhoneNumberType.Id == "7b54beb0-a25a-4ac8-189f-081be47f9914")
                    {
                        employee.MobileNumber = getPhoneNumber;
                    }
                    else if (phoneNumber.PhoneNumberType.Id == "0e37a884-c843-eedd-6f27-402099064b33")
                    {
                        employee.PersPhoneNumber = getPhoneNumber;
                    }
                }
            }
            //Email
            if (employeeResponse.EmailAddresses != null)
            {
                // EmailType is read without a check, so every entry needs one. Emails whose type
                // matches neither branch are dropped.
                foreach (var emailAddress in employeeResponse.EmailAddresses)
                {
                    var getEmailAddress = new GetEmployeeEmailAddress()
                    {
                        Id = emailAddress.Id,
                        Email = emailAddress.EmailAddress,
                    };
                    if (emailAddress.EmailType.Id == "Guid à definir")
                    {
                        employee.PersEmail = getEmailAddress;
                    }
                    else if (emailAddress.EmailType.Id == "1316c18b-a865-fd91-c16e-aab0e7c9fd87")
                    {
                        // This is the email-type id that the create and update bodies send, so
                        // emails written through this class come back as ProEmail. A later match
                        // replaces an earlier one.
                        employee.ProEmail = getEmailAddress;
                    }

                }
            }
            //External
            if (employeeResponse.External != null)
            {
                // External is copied only when present, matching how the outgoing bodies treat it.
                employee.External = new GetEmployeeExternal()
                {
                    Id = employeeResponse.External.Id,
                    Source = employeeResponse.External.Source
                };
            }


            return employee;
        }

        /// <summary>
        /// Produces the same update body type as ToEmployeeUpdateBody, with the same scalar, person
        /// and external mapping. It never sets Addresses or EmailAddresses, so a hire request
        /// leaves them null whatever the input holds.
        /// </summary>
        public static EmployeeRequestUpdateBody ToEmployeeHireBody(this IPostEmployee employee)
        {
            return new EmployeeRequestUpdateBody
            {
                Name = employee.Name,
                EmployeeCode = employee.EmployeeCode,
                WorkStartDate = DateTime.TryParse(employee.WorkStartDate, out var dtWorkStart) ? dtWorkStart : (DateTime?)null,
                WorkEndDate = DateTime.TryParse(employee.WorkEndDate, out var dtWorkEnd) ? dtWorkEnd : (DateTime?)null,
                TerminationReason = employee.TerminationReason,
                TerminationCode = employee.TerminationCode,
                Position = employee.Position,
                PayrollRecordComplete = employee.PayrollRecordComplete,
                LastPayRun = DateTime.TryParse(employee.LastPayRun, out var dtLastPayRun) ? dtLastPayRun : (DateTime?)null,
                LocaleCode = employee.LocaleCode,
                IsActive = employee.IsActive,
                InactiveDate = DateTime.TryParse(employee.InactiveDate, out var dtInactive) ? dtInactive : (DateTime?)null,
                Person = employee.Person == null ? null : new EmployeePersonRequestBody()
                {
                    Title = employee.Person.Title,
                    FirstNames = employee.Person.FirstNames,
                    LastNames = employee.Person.LastNames,
                    DateOfBirth = employee.Person.DateOfBirth
                },
                External = employee.External == null ? null : new EmployeeExternalRequestBody()
                {
                    Id = employee.External.Id,
                    Source = employee.External.Source
                }
            };
        }

    }
}

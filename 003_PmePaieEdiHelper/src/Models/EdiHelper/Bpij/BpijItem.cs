/*
 * One bpij item, its publication time and file token, settable for deserialization and read-only
 * through the interface.
 */
using System;
using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;

namespace PmePaieEdiHelper.Models.EdiHelper.Bpij
{
    class BpijItem : IBpijItem
    {
        public DateTime publication { get; set; }

        public string fileToken { get; set; }

        DateTime IBpijItem.publication => publication;

        string IBpijItem.fileToken => fileToken;
    }
}

/*
 * Serializable employee-check class that declares no members of its own.
 */
using System;

namespace PmePaieLpdHelper.Models.ControleSalarie
{
    [Serializable]
    public class ControleSalarie
    {
    }
}

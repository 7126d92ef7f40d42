/*
 * Holds the contact details, subject, message and attachments of one support message; the
 * constructor prefills Address from the current session's company.
 */
using System.Collections.Generic;

namespace Pohoda.Core.ServiceBox
{
   public class ServiceBoxDataContainer
   {
      public string UserId { get; set; }

      public string Email { get; set; }

      public string Name { get; set; }

      public string Company { get; set; }

      public string Address { get; set; }

      public string Subject { get; set; }

      public string Message { get; set; }

      public List<ServiceBoxFile> Files { get; set; }

      public ServiceBoxDataContainer()
      {
         // The format is "Street, ZIP City", and App.Session.Company must be set when an instance
         // is created.
         Address = $"{App.Session.Company.Street}, {App.Session.Company.ZIP} {App.Session.Company.City}";
      }
   }
}

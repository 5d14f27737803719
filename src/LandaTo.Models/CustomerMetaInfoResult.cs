/*
 * Plain data record of a customer's descriptive details, namely title, full name, email, postal
 * address, country, city, phone and fax, all strings that start null.
 */
using LandaTo.Models.Enums;

namespace LandaTo.Models
{
    public class CustomerMetaInfoResult
    {
        public string Title { get; set; }
        public string Fullname { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }

        public CustomerMetaInfoResult()
        {
        }
    }
}

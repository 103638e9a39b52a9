/*
 * Declares enumerations for the byte/string conversion choice, a search field and fetcher progress
 * states.
 */
namespace SeldeTec.FAQ
{
  public enum ENCODING { UTF16, UTF8 };

  public enum SEARCHFIELD { NONE, PRODUCT, CATEGORY, TEXTQUERY }
  public enum FETCHERSTATE { UNINITIALIZED, IDLE, FETCHING_SEARCHMETA, FETCHING_FAQLIST, FETCHING_FAQCONTENT, SUCCESS, FAIL, ABORT }
}

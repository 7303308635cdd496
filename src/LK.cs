/*
 * Checks a license key against the stored email and license type by deriving candidate keys with
 * an MD5-based hash and comparing them to the entered key. Name, Email, Type, Key and DL all clear
 * the cached result when set, so the next call to V recomputes it. Only a successful check is
 * cached; a failed check runs again on every call.
 */
using UnityEngine;

public static class LK
{
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public static string Name
    {
        get { return _name; }

        set
        {
            // Any change to the license data forces the next V call to recompute.
            _validated = false;
            _name = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the email.
    /// </summary>
    /// <value>The email.</value>
    public static string Email
    {
        get { return _email; }

        set
        {
            _validated = false;
            _email = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>The type.</value>
    public static LicenseType Type
    {
        get { return _licenseType; }

        set
        {
            _validated = false;
            _licenseType = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    /// <value>The key.</value>
    public static string Key
    {
        get { return _key; }

        set
        {
            _validated = false;
            _key = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the DL value.
    /// </summary>
    /// <value>The DL value.</value>
    public static int DL
    {
        get { return _dL; }

        set
        {
            _validated = false;
            _dL = value;
        }
    }
     
    private static string _name = "";
    private static string _email = "";
    private static LicenseType _licenseType = LicenseType.Single;
    private static string _key = "";
    private static int _dL = 0;
    
    /// <summary>
    /// Checks license validity.
    /// </summary>
    /// <returns><c>true</c>, if the license is valid, <c>false</c> otherwise.</returns>
    public static bool V()
    {
        // A cached true result is returned at once; a false result is not cached and is
        // recomputed.
        if(!_validated)
        {
            // Name is required to be non-empty even though only email and type feed the derived
            // key.
            if (string.IsNullOrEmpty(_name) ||
                string.IsNullOrEmpty(_email) ||
                    string.IsNullOrEmpty(_key))
            {
                _validated = false;
                return false; 
            }
            
            string _tempType = "";
            
            // If the type matches neither case, no type text is added to the seed.
            if (_licenseType == LicenseType.Single)
            {
                byte[] _sL = new byte[]{115, 105, 110, 103, 108, 101};
                string _sT = System.Text.Encoding.ASCII.GetString(_sL);
                _tempType += _sT.Trim();
            }
            else if (_licenseType == LicenseType.Team)
            {
                byte[] _sL = new byte[]{116, 101, 97, 109};
                string _sT = System.Text.Encoding.ASCII.GetString(_sL);
                _tempType += _sT.Trim();
            }
            
            string _eK = _email.Trim() + _tempType.Trim();
            
            // Tries up to ten candidate keys: the first is seeded by email plus type text, and
            // each later one by that seed plus the previous loop index ("0" through "8").
            for (int i = 0; i < 10; i++)
            {
                _eK = HashString(_eK).ToUpperInvariant();
                
                string[] _Q = new string[4];
                // The groups start at 0, 3, 7 and 11 with length 4, so the first two share
                // character 3; with a 32-character hash the result has the form
                // XXXX-XXXX-XXXX-XXXX, 19 characters long.
                _Q[0] = _eK.Substring(0, 4);
                _Q[1] = _eK.Substring(3, 4);
                _Q[2] = _eK.Substring(7, 4);
                _Q[3] = _eK.Substring(11, 4);
                
                _eK = _Q[0] + "-" + 
                        _Q[1] + "-" + 
                            _Q[2] + "-" + 
                                _Q[3];
            
                // The comparison is case-sensitive, and the derived key is upper case, so a
                // lower-case key does not match.
                if(string.Compare(_key.Trim(), _eK, false,
                    System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    _validated = true;
                    return true;
                }
                
                _eK = _email.Trim() + _tempType.Trim() + i.ToString();
            }
            return false;
        }
        
        return _validated;
    }
    
    private static string HashString(string input)
    {
        // The fixed text appended to every input changes the hash without changing its length.
        byte[] _sH = System.Text.Encoding.ASCII.GetBytes("LICENSE_SALT_PLACEHOLDER");
        string _sLK = System.Text.Encoding.ASCII.GetString(_sH);
        input += _sLK.Trim();
        
        System.Security.Cryptography.MD5CryptoServiceProvider x = 
                                new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] _sBt = System.Text.Encoding.ASCII.GetBytes(input);
        _sBt = x.ComputeHash(_sBt);
        string _sOt = "";
        
        // Writes each of the 16 MD5 bytes as two lower-case hex digits, giving 32 characters.
        for (int i = 0; i < _sBt.Length; i++)
            _sOt += _sBt[i].ToString("x2");
        
        return _sOt;
    }
    
    private static bool _validated = false;
    public enum LicenseType
    {
        Single, // Single User License.
        
        Team, // Multiple User.
    }
}

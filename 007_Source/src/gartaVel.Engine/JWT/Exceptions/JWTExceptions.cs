/*
 * Exception types for the token code: a wrong part count, an illegal base64url length and a failed
 * signature check. Each derives directly from Exception, so catching one type does not catch the
 * others.
 */
using System;

namespace gartaVel.Engine.JWT.Exceptions
{
    public class JWTArgumentException : Exception
    {
        public JWTArgumentException() : base()
        {
        }

        public JWTArgumentException(string msg) : base(msg)
        {            
        }
    }

    public class JWTFormatException : Exception
    {
        public JWTFormatException() : base()
        {
        }
        
        public JWTFormatException(string msg) : base(msg)
        {            
        }
    }

    public class JWTSignatureVerificationException : Exception
    {
        public JWTSignatureVerificationException() : base()
        {
        }

        public JWTSignatureVerificationException(string msg) : base(msg)
        {            
        }
    }
}

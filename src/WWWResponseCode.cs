/*
 * Enumerates response outcomes: OK is 0, and the other members use HTTP-style status numbers.
 */
using System.Security.Cryptography;
using UnityEngine;
using DrariNorClientDelegate;

public enum WWWResponseCode
{
    OK = 0,

    BAD_REQUEST = 400,

    UNAUTHORIZED = 401,

    FORBIDDEN = 403,

    NOT_FOUND = 404,

    TIMEOUT = 408,

    WWW_ERROR = 410,

    PARSE_FAILED = 412,

    SERVER_ERROR = 500,

    UNAVAILABLE = 503,
};

# Stand-in for the sign-in service that issues BraroMex's bearer tokens: prints an HS256 JWT signed with Jwt:Key, valid one hour.
cd "$(dirname "$0")/.." || exit 1
key=$(sed -n 's/.*"Key": *"\([^"]*\)".*/\1/p' src/BraroMex/appsettings.json)
base64url() { openssl base64 -A | tr '+/' '-_' | tr -d '='; }
header=$(printf '{"alg":"HS256","typ":"JWT"}' | base64url)
payload=$(printf '{"sub":"1","exp":%d}' $(($(date +%s) + 3600)) | base64url)
signature=$(printf '%s.%s' "$header" "$payload" | openssl dgst -sha256 -hmac "$key" -binary | base64url)
echo "$header.$payload.$signature"

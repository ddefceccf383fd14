<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Sesión expirada</title>
</head>
<body>
    <p>La sesión ha expirado. Vuelva a entrar en el portal.</p>
</body>
</html>

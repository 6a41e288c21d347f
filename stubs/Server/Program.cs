// Stand-in for the app's backend and the outside APIs: starts the server on ZENLANO_SERVER.
using System;
using Zenlano.Server;

var app = ServidorZenlano.Crear(Environment.GetEnvironmentVariable("ZENLANO_SERVER") ?? "http://127.0.0.1:6680/");
app.Run();

# Stand-in for the smartwatch gateway, a server that commands the watches and can't be had here: listens on
# PortaServidor and PortaServidor2 and prints each message; on PortaServidor2 it answers each command with the
# text of ComandoEnvioMensagem.MSG_RETORNO_SMARTWATCH.
import socketserver
import sys
import threading

MSG_RETORNO_SMARTWATCH = "Comando recebido do smartwatch com sucesso"


class Mensagens(socketserver.BaseRequestHandler):
    def handle(self):
        porta = self.server.server_address[1]
        while dados := self.request.recv(65536):
            print(f"gateway:{porta} recebeu: {dados.decode('utf-8', 'replace')}", flush=True)
            if self.server.responde:
                self.request.sendall(MSG_RETORNO_SMARTWATCH.encode())


socketserver.ThreadingTCPServer.allow_reuse_address = True
for porta, responde in ((int(sys.argv[1]), False), (int(sys.argv[2]), True)):
    servidor = socketserver.ThreadingTCPServer(("127.0.0.1", porta), Mensagens)
    servidor.responde = responde
    threading.Thread(target=servidor.serve_forever).start()
